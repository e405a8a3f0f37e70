/*
 * Short enum choosing which area is plotted, numbered implicitly 0 to 5, with LastScreenDisplay as
 * the default.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadPlotType : short
    {
        LastScreenDisplay,
        Extents,
        Limits,
        View6,
        Window,
        LayoutInformation
    }
}
