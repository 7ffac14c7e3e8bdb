/*
 * Declares one method that implementers use to refresh their user interface.
 */
namespace Seldelio.Valmemex.Framework
{
    public interface IUpdateable
    {
        void UpdateUI();
    }
}
