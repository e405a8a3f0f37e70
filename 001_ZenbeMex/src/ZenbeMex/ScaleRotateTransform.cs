/*
 * Builds a scale-rotate-shear transform from shadow settings. The constructor copies colour,
 * offset components, four matrix factors and an alignment offset into the base node.
 * CreateTransform then applies those factors around an anchor point derived from a rectangle and
 * the stored alignment.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenbeMex
{
    internal sealed class ScaleRotateTransform : ShapeNodeBase
    {
        internal ScaleRotateTransform(ShadowFormat modifiers, IThemeResolver themeResolver)
        {
            dizv(LineStyle5.None);
            dizv(modifiers.GetColor().fbvb(themeResolver, null));
            // The offset is split into x and y parts by multiplying the magnitude by the cosine
            // and sine of the converted direction. For example, a magnitude of 10 and a direction
            // of 0 give kx = 10 and ky = 0. Math.Cos and Math.Sin expect radians.
            double kx = modifiers.GetAngle() * System.Math.Cos(modifiers.GetOffsetX().eten());
            double ky = modifiers.GetAngle() * System.Math.Sin(modifiers.GetOffsetX().eten());
            djae().cgbb(kx);
            djaf().cgbb(ky);
            dizv(modifiers.GetScaleX());
            // The two tangents turn angles into shear factors for the off-diagonal matrix
            // elements; an angle of 0 gives no shear.
            dizw(System.Math.Tan(modifiers.GetBlurRadius().eten()));
            dizx(System.Math.Tan(modifiers.GetOffsetY().eten()));
            dizy(modifiers.GetScaleY());
            // The alignment offset is stored as fractions of the size relative to the centre,
            // which CreateTransform adds to 0.5.
            PointF offset = DrawingConverters.ToPointOffset(modifiers.GetAlignment());
            dizz(offset.X);
            djaa(offset.Y);
            djac(0);
            djab(0);
        }

        internal TransformMatrix CreateTransform(RectangleF rect)
        {
            // The anchor is a fraction of the size. For example, a width of 100 with dizz() = -0.5
            // gives cx = 0, the left edge, and with dizz() = 0 gives cx = 50, the centre.
            float cx = rect.Width * (0.5f + (float)dizz());
            float cy = rect.Height * (0.5f + (float)djaa());
            TransformMatrix result = new TransformMatrix();
            // With Append order the steps run in sequence: move the anchor to the origin, apply
            // the 2x2 factors, then move back and add the extra offset. This makes scaling and
            // shear pivot on the anchor.
            result.elfp(-cx - rect.X, -cy - rect.Y, MatrixOrder.Append);
            result.elfp(new TransformMatrix((float)dizv(), (float)dizw(), (float)dizx(), (float)dizy(), 0, 0), MatrixOrder.Append);
            float dx = (float)dizv(0);
            float dy = (float)dizw(0);
            result.elfp(cx + rect.X + dx, cy + rect.Y + dy, MatrixOrder.Append);
            return result;
        }

        public override bool IsAffine()
        {
            return true;
        }
    }
}
