/*
 * Lists the value types a parameter can hold, numbered implicitly from 0 to 7, with Unknown as 0
 * and so the default value.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadIntegralParameterType
    {
        Unknown,
        Boolean,
        Double,
        Integer,
        Short,
        String,
        Long,
        Binary
    }
}
