/*
 * Nine parameter value kinds stored as int values, numbered from Real at 0 to Output at 8.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    public enum ParameterType : int
    {
        Real,
        Bool,
        Int,
        Enum,
        Word,
        Pref,
        String,
        Input,
        Output
    }
}
