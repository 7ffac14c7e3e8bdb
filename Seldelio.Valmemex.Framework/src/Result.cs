/*
 * Five operation outcomes stored as int values; None is 0, so a Result that was never set reads as
 * None, not Success.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum Result : int
    {
        None,
        Success,
        Failed,
        Canceled,
        Ignored
    }
}
