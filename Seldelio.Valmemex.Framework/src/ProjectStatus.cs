/*
 * Four project states stored as int values; Empty is 0, so a status that was never set reads as
 * Empty.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum ProjectStatus : int
    {
        Empty,
        Saved,
        Modified,
        SaveItems
    }
}
