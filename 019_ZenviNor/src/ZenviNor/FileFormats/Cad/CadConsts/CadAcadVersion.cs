/*
 * Version codes from NONE 0 to AC1032 10, each one above the previous, so numeric comparisons
 * follow listed order.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum CadAcadVersion
    {
        NONE = 0,
        AC1006 = 1,
        AC1009 = 2,
        AC1012 = 3,
        AC1014 = 4,
        AC1015 = 5,
        AC1018 = 6,
        AC1021 = 7,
        AC1024 = 8,
        AC1027 = 9,
        AC1032 = 10
    }
}
