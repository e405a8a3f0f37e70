/*
 * Builds connector gradients between two points. GetBounds ignores its rectangle and returns a new
 * TransformMatrix. GetConnector spans the two points with a rectangle and orders the two colours
 * by the sign of its width.
 */
namespace ZenbeMex.Internal
{
    using System.Drawing;
    internal sealed class RectangleLayoutMapper : ConnectorBuilder
    {
        public RectangleLayoutMapper()
        {
        }
        protected override TransformMatrix GetBounds(RectangleF bounds)
        {
            return new TransformMatrix();
        }
        protected override GradientSource GetConnector(PointF start, PointF end, ColorValue2 startColor, ColorValue2 endColor)
        {
            RectangleF rect = RectangleF.FromLTRB(start.X, start.Y, end.X, end.Y);
            // FromLTRB with end.X below start.X gives a negative width, and the colours then swap.
            // For start (10, 0) and end (2, 5), the width is -8, so endColor comes first; a width
            // of 0 also swaps them.
            ColorValue2 first = rect.Width > 0f ? startColor : endColor;
            ColorValue2 second = rect.Width > 0f ? endColor : startColor;
            return new GradientSource(MathUtil.efpg(rect), first, second);
        }
    }
}
