/*
 * Stores a point given by x and y, a group-clipping flag that defaults to false, and source and
 * target quadrilaterals. The nested RotationTransform keeps a center point, a translation point
 * and the sine and cosine of a rotation angle, which is taken in radians.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Projective;

internal sealed class ProjectiveTransformer
{
    private readonly double x;
    private readonly double y;
    private bool groupClipping;
    private Quadrilateral sourceQuadrilateral;
    private Quadrilateral targetQuadrilateral;

    public ProjectiveTransformer(double x, double y)
    {
        groupClipping = false;
        this.x = x;
        this.y = y;
    }

    public ProjectiveTransformer(double x, double y, bool groupClipping)
    {
        this.groupClipping = groupClipping;
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Represent AffineMatrix and translation
    /// </summary>
    private sealed class RotationTransform
    {
        private readonly Aspose.FileFormats.Psd.Projective.PointD center;

        private readonly Aspose.FileFormats.Psd.Projective.PointD translation;

        private readonly double sin;

        private readonly double cos;

        public RotationTransform(Aspose.FileFormats.Psd.Projective.PointD center, Aspose.FileFormats.Psd.Projective.PointD translation, double rotation)
        {
            this.center = center;
            this.translation = translation;
            // Computed once so that later uses need no repeated trigonometry calls. An angle of
            // Math.PI / 2 gives sin 1 and cos 0.
            sin = Math.Sin(rotation);
            cos = Math.Cos(rotation);
        }

        public RotationTransform(Aspose.FileFormats.Psd.Projective.PointD center, double rotation)
            : this(center, center, rotation)
        {
        }
    }
}
