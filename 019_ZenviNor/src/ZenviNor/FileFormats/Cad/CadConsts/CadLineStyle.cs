/*
 * Eight line patterns numbered implicitly from 0 to 7, with Solid as 0 and so the default value.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadLineStyle
    {
        Solid,
        Dotted,
        MediumDashed,
        LongDashed,
        DotDashed,
        ShortDashed,
        DashDoubleDot,
        LongDashShortDash
    }
}
