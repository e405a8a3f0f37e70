/// <summary>
/// Defines a private tagged value for one border component: each BorderValue constructor stores a
/// width, style or color, sets part to say which one, and fills the other two fields with fixed
/// defaults.
/// </summary>
internal static class BorderHelpers
{
    private enum BorderPart : byte
    {
        None,
        Width,
        Style,
        Color,
    }

    private struct BorderValue
    {
        /// <summary>
        /// Tells which field carries data; a default(BorderValue) leaves it at None, because no
        /// constructor sets that value.
        /// </summary>
        private readonly BorderPart part;

        private readonly LengthOrKeyword width;

        private readonly BorderStyle2 style;

        private readonly CssColor color;

        public BorderValue(LengthOrKeyword width)
        {
            this.width = width;
            this.part = BorderPart.Width;
            this.style = BorderStyle2.None;
            this.color = CssColor.CurrentColor2;
        }

        public BorderValue(BorderStyle2 style)
        {
            this.style = style;
            this.part = BorderPart.Style;
            this.width = LengthOrKeyword.Initial;
            this.color = CssColor.CurrentColor2;
        }

        public BorderValue(CssColor color)
        {
            this.color = color;
            this.part = BorderPart.Color;
            this.style = BorderStyle2.None;
            this.width = LengthOrKeyword.Initial;
        }
    }
}
