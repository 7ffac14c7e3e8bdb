/*
 * Two network actions stored as int values: ConfigOpen is 0 and ConfigClose is 1.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum NetworkAction : int
    {
        ConfigOpen,
        ConfigClose
    }
}
