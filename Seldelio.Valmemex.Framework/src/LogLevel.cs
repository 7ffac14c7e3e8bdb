/*
 * Two log severities stored as int values: Normal is 0 and Error is 1.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum LogLevel : int
    {
        Normal,
        Error
    }
}
