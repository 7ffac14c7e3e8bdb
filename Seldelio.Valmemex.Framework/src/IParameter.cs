/*
 * Exposes a parameter's type, names and tag as read-only, while its value can be set as a string.
 */
namespace Seldelio.Valmemex.Framework
{
    public interface IParameter
    {
        ParameterType ParameterType { get;}
        string Name { get;}
        string FullName { get;}
        string Value { get;set;}
        ushort Tag { get;}
    }
}
