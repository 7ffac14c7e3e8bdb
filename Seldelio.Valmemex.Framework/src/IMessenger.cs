/*
 * Declares a message carrier whose title, message text and integer value can all be read and
 * written.
 */
namespace Seldelio.Valmemex.Framework
{
    public interface IMessenger
    {
        string Title
        {
            get;
            set;
        }
        string Message
        {
            get;
            set;
        }
        int Value
        {
            get;
            set;
        }
    }
}
