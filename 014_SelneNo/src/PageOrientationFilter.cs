/// <summary>
/// A media query matches when the stored orientation equals the orientation in the context.
/// </summary>
internal sealed class PageOrientationFilter : FormatHandler
    {
        private Aspose.Css.Common.Orientation orientation;

        public override bool Matches(MediaQueryContext context) => this.orientation == context.GetOrientation();
    }
