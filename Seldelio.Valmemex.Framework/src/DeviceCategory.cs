/*
 * Five device kinds stored as int values, numbered from ACDrive at 0 to Controller at 4.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum DeviceCategory : int
    {
        ACDrive,
        DCDrive,
        ServoDrive,
        CombinedDrive,
        Controller
    }
}
