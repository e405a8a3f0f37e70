/*
 * Short bit flags for table options such as breaks, repeated labels and manual positions or
 * heights; there is no zero member, so an empty set has no name.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadTableOptionFlag : short
    {
        EnableBreaks = 1,
        RepeatTopLabels = 2,
        RepeatBottomLabels = 4,
        AllowManualPositions = 8,
        AllowManualHeights = 0x10
    }
}
