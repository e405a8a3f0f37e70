/// <summary>
/// Stores one border longhand value, a width, a style or a colour, in a private struct whose kind
/// byte records which field holds it. Each constructor sets its own field and fills the other two
/// with fixed BorderWidth2, BorderStyle4 and BorderColor values.
/// </summary>
internal static class BorderProperties
{
    private struct BorderPropertyValue
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BorderProperties.BorderPropertyKind kind;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BorderWidth2 width;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BorderStyle4 style;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BorderColor color;
        /// <summary>
        /// Kind is set to match the argument's type, so code reading the struct should check kind
        /// before relying on width, style or color.
        /// </summary>
        public BorderPropertyValue(BorderWidth2 width)
        {
            this.width = width;
            this.kind = BorderProperties.BorderPropertyKind.Width;
            this.style = BorderStyle4.avof;
            this.color = BorderColor.bpku;
        }

        public BorderPropertyValue(BorderStyle4 style)
        {
            this.style = style;
            this.kind = BorderProperties.BorderPropertyKind.Style;
            this.width = BorderWidth2.acer;
            this.color = BorderColor.bpku;
        }

        public BorderPropertyValue(BorderColor color)
        {
            this.color = color;
            this.kind = BorderProperties.BorderPropertyKind.Color;
            this.style = BorderStyle4.avof;
            this.width = BorderWidth2.acer;
        }
    }

    /// <summary>
    /// None, with value 0, is what a default-initialized BorderPropertyValue gets, since no
    /// constructor sets it.
    /// </summary>
    private enum BorderPropertyKind : byte
    {
        None = 0,
        Width = 1,
        Style = 2,
        Color = 3
    }
}
