/*
 * Short enum of plot paper units: inches 0, millimeters 1, pixels 2.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadPlotPaperUnits : short
    {
        PlotInInches,
        PlotInMillimeters,
        PlotInPixels
    }
}
