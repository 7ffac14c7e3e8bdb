/*
 * Two network kinds stored as int values: EIASCII is 0 and CAN is 1.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum NetworkType : int
    {
        EIASCII,
        CAN
    }
}
