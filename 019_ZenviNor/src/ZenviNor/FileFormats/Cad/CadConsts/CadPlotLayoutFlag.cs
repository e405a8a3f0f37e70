/*
 * Short bit flags for plot and layout options, each a single bit so several combine with bitwise
 * OR; no member is 0, so an empty set formats as the number 0.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadPlotLayoutFlag : short
    {
        PlotViewportBorders = 1,
        ShowPlotStyles = 2,
        PlotCentered = 4,
        PlotHidden = 8,
        UseStandardScale = 0x10,
        PlotPlotStyles = 0x20,
        ScaleLineWeights = 0x40,
        PrintLineWeights = 0x80,
        /// <summary>
        /// Bit 0x100 is not used: values jump from PrintLineWeights at 0x80 to DrawViewportsFirst
        /// at 0x200.
        /// </summary>
        DrawViewportsFirst = 0x200,
        ModelType = 0x400,
        UpdatePaper = 0x800,
        ZoomToPaperOnUpdate = 0x1000,
        Initializing = 0x2000,
        PrevPlotInit = 0x4000
    }
}
