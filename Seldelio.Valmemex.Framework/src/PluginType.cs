/*
 * Five plugin kinds stored as int values, numbered from Standard at 0 to MotorManager at 4.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum PluginType : int
    {
        Standard,
        DeviceProvider,
        Oscilloscope,
        ChartRecorder,
        MotorManager
    }
}
