/*
 * Supplies a brush whose colour fades from InnerColor at the centre to OuterColor at the edge of
 * an ellipse sized to the requested area.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class RadialGradientBrush : Brush
    {
        public RadialGradientBrush(Color innerColor, Color outerColor)
        {
            this.InnerColor = innerColor;
            this.OuterColor = outerColor;
        }

        public Color InnerColor { get; set; }

        public Color OuterColor { get; set; }

        internal override System.Drawing.Brush CreateBrush(SignatureSettings settings, int width = 1, int height = 1)
        {
            // Dividing by √2 makes each diameter equal to the side times √2, so the ellipse passes
            // through the rectangle's corners. For width 100, radius is 70, and the ellipse spans
            // x from -20 to 120, reaching past both edges.
            int radius = (int)(width / System.Math.Sqrt(2));
            int radiusHeight = (int)(height / System.Math.Sqrt(2));

            // Define the path for the PathGradientBrush
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse((width / 2) - radius, (height / 2) - radiusHeight, radius * 2, radiusHeight * 2);

            // Create a PathGradientBrush using the defined path
            PathGradientBrush gradientBrush = new PathGradientBrush(path)
            {
                CenterColor = this.InnerColor,
                SurroundColors = new Color[] { this.OuterColor }
            };

            path.Dispose();
            return gradientBrush;
        }
    }
}
