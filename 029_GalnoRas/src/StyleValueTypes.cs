/*
 * Groups private types for a style value made of items and a list that collects them with an isSet
 * flag. Each item is an inset marker, a color or a length, tagged by ValueKind.
 */
#nullable disable
using System.Collections.Generic;

internal static class StyleValueTypes
{
    private sealed class ValueItem
    {
        private readonly StringSlice source;
        private readonly StyleValueTypes.ValueKind kind;
        private readonly CssColor color;
        private readonly CssLength2 length;

        /// <summary>
        /// The single-argument form marks an inset item; color and length stay at their defaults.
        /// </summary>
        public ValueItem(StringSlice source)
        {
            this.source = source;
            kind = StyleValueTypes.ValueKind.Inset;
        }

        public ValueItem(CssColor color, StringSlice source)
        {
            this.source = source;
            this.color = color;
            kind = StyleValueTypes.ValueKind.Color;
        }

        public ValueItem(CssLength2 length, StringSlice source)
        {
            this.source = source;
            this.length = length;
            kind = StyleValueTypes.ValueKind.Length;
        }

        /// <summary>
        /// The kind picks the text: the color's or the length's own ToString, or a fixed string for
        /// Inset.
        /// </summary>
        public override string ToString()
        {
            if (kind == StyleValueTypes.ValueKind.Color)
            {
                return color.ToString();
            }
            if (kind == StyleValueTypes.ValueKind.Length)
            {
                return length.ToString();
            }
            return StringTable.Lookup(678519541);
        }
    }

    private sealed class ValueList
    {
        /// <summary>
        /// isSet starts as false and items starts empty.
        /// </summary>
        private bool isSet;
        private readonly List<StyleValueTypes.ValueItem> items = new List<StyleValueTypes.ValueItem>();

        public ValueList()
        {
        }
    }

    private enum ValueKind : int
    {
        Inset = 0,
        Color = 1,
        Length = 2,
    }
}
