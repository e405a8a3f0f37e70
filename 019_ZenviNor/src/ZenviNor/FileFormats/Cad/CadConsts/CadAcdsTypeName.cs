/*
 * NONE is 0 and ACDSDATA 1; ACDSSCHEMA and ACDSRECORD continue implicitly as 2 and 3.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum CadAcdsTypeName
    {
        NONE = 0,
        ACDSDATA = 1,
        ACDSSCHEMA,
        ACDSRECORD
    }
}
