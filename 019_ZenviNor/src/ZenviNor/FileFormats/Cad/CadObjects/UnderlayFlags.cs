/*
 * Int bit flags for an underlay's display: clipping, visibility, monochrome, background adjustment
 * and inside-mode clipping, as bits 1 to 0x10; no zero member.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum UnderlayFlags
    {
        ClippingIsOn = 1,
        UnderlayIsOn = 2,
        Monochrome = 4,
        AdjustForBackground = 8,
        ClipIsInsideMode = 0x10
    }
}
