/*
 * Declares private helpers for describing the parts of a border: a flag set of parts, a tag naming
 * one kind of part, and a tagged value whose payload fields share the same memory.
 */
using System;
using System.Linq;

internal static class BorderTypes
{
    [Flags]
    private enum BorderParts : byte
    {
        None = 0x00,
        Line = 0x01,
        Style = 0x02,
        Color = 0x04,
        Thickness = 0x08,
        /// <summary>
        /// Full combines all four bits, 0x0F.
        /// </summary>
        Full = Line | Style | Color | Thickness
    }
    /// <summary>
    /// Tags are sequential numbers 1 to 4, unlike the bit values of BorderParts. No BorderValue
    /// constructor sets None.
    /// </summary>
    private enum BorderKind : byte
    {
        None = 0x00,
        Line = 0x1,
        Style = 0x2,
        Color = 0x3,
        Thickness = 0x4
    }
    /// <summary>
    /// kind sits at offset 0 and every payload field overlaps at offset 1. Only the field named by
    /// kind holds meaningful data; reading another one reinterprets the same bytes.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
    private struct BorderValue
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        private readonly BorderKind kind;
        [System.Runtime.InteropServices.FieldOffset(1)]
        private readonly SideFlags2 sides;
        [System.Runtime.InteropServices.FieldOffset(1)]
        private readonly TextDecorationStyle style;
        [System.Runtime.InteropServices.FieldOffset(1)]
        private readonly CssColor color;
        [System.Runtime.InteropServices.FieldOffset(1)]
        private readonly RangeBound thickness;
        public BorderValue(SideFlags2 value)
        {
            // Every field must be assigned in a struct constructor, so the unused payloads get
            // defaults first and the real value is written last. Because the fields overlap,
            // writing the real value any earlier would let a default overwrite it.
            kind = BorderKind.Line;
            style = TextDecorationStyle.Style0;
            color = CssColor.CurrentColor2;
            thickness = RangeBound.Empty;
            sides = value;
        }
        public BorderValue(TextDecorationStyle value)
        {
            // Extended styles are rejected before any field is set.
            if (value.IsExtended())
            {
                throw new ArgumentException(StringTable.Lookup(678547422));
            }
            kind = BorderKind.Style;
            sides = SideFlags2.Empty;
            color = CssColor.CurrentColor2;
            thickness = RangeBound.Empty;
            style = value;
        }
        public BorderValue(CssColor value)
        {
            kind = BorderKind.Color;
            sides = SideFlags2.Empty;
            style = TextDecorationStyle.Style0;
            thickness = RangeBound.Empty;
            color = value;
        }
        public BorderValue(RangeBound value)
        {
            kind = BorderKind.Thickness;
            sides = SideFlags2.Empty;
            style = TextDecorationStyle.Style0;
            color = CssColor.CurrentColor2;
            thickness = value;
        }
    }
}
