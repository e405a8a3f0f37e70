using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

#region Private Class

/// <summary>
/// Tracks a point through rotate, flip and crop transforms.
/// </summary>
internal sealed class RotateFlipTransform : IImageTransformer
{
    #region Fields

    /// <summary>
    /// The width.
    /// </summary>
    private readonly float width;

    /// <summary>
    /// The height.
    /// </summary>
    private readonly float height;

    /// <summary>
    /// The matrix
    /// </summary>
    private PointF matrix;
    /// <summary>
    /// Holds the result of the last rotate, flip or crop; the input point in matrix is left
    /// unchanged.
    /// </summary>
    private PointF texturePoint;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="RotateFlipTransform"/> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public RotateFlipTransform(float width, float height)
    {
        // Width and height are fixed here and used as the pivot for every rotate and flip.
        this.width = width;
        this.height = height;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the coordinates.
    /// </summary>
    /// <returns>A point.</returns>
    public PointF GetPosition()
    {
        return this.matrix;
    }

    /// <summary>
    /// Sets the coordinates.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPosition(PointF value)
    {
        this.matrix = value;
    }

    /// <summary>
    /// Gets the texture point.
    /// </summary>
    /// <returns>A texture point.</returns>
    public PointF GetTransformedPosition()
    {
        return this.texturePoint;
    }

    private void SetTransformedPosition(PointF value)
    {
        this.texturePoint = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the point.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="rotateFlipType">Type of the rotate flip.</param>
    /// <returns>A normalized point.</returns>
    public static Point GetFlipPoint(int width, int height, RotateFlipType rotateFlipType)
    {
        // Returns the corner that the source origin moves to. For 90 and 270 degree turns the
        // output is height wide, so height is used as the X value.
        switch (rotateFlipType)
        {
            case RotateFlipType.RotateNoneFlipNone:
                return new Point(0, 0);
            case RotateFlipType.Rotate90FlipNone:
                return new Point(height, 0);
            case RotateFlipType.Rotate180FlipNone:
                return new Point(width, height);
            case RotateFlipType.Rotate270FlipNone:
                return new Point(0, width);
            case RotateFlipType.RotateNoneFlipX:
                return new Point(width, 0);
            case RotateFlipType.Rotate90FlipX:
                return new Point(0, 0);
            case RotateFlipType.Rotate180FlipX:
                return new Point(0, height);
            case RotateFlipType.Rotate270FlipX:
                return new Point(height, width);
            case RotateFlipType.RotateNoneFlipY:
                return new Point(0, height);
            case RotateFlipType.Rotate90FlipY:
                return new Point(height, width);
            case RotateFlipType.Rotate180FlipY:
                return new Point(width, 0);
            case RotateFlipType.Rotate270FlipY:
                return new Point(0, 0);
            case RotateFlipType.RotateNoneFlipXY:
                return new Point(width, height);
            case RotateFlipType.Rotate90FlipXY:
                return new Point(0, width);
            case RotateFlipType.Rotate180FlipXY:
                return new Point(0, 0);
            case RotateFlipType.Rotate270FlipXY:
                return new Point(height, 0);
            // Unknown values throw an ArgumentException, while RotateFlip throws an ImageException
            // for the same case.
            default:
                throw new ArgumentException("Unknown rotateFlip parameter");
        }
    }

    /// <summary>
    /// Applies the flip.
    /// </summary>
    /// <param name="rotateFlipType">Type of the rotate flip.</param>
    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        // Equivalent enum pairs share one branch; for example, a 180 degree turn equals flipping
        // on both X and Y.
        switch (rotateFlipType)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                // Each branch reads the stored position, so repeated calls do not build on one
                // another; only the last result is kept.
                this.NewMatrix180(this.GetPosition());
                break;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                this.NewMatrix180X(this.GetPosition());
                break;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                this.NewMatrix180Y(this.GetPosition());
                break;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                this.NewMatrix270(this.GetPosition());
                break;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                this.NewMatrix270Y(this.GetPosition());
                break;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                this.NewMatrix90(this.GetPosition());
                break;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                this.NewMatrix90X(this.GetPosition());
                break;
            case RotateFlipType.RotateNoneFlipNone:
            case RotateFlipType.Rotate180FlipXY:
                this.SetTransformedPosition(this.GetPosition());
                break;
            default:
                throw new ImageException("Unknown rotateFlipType parameter");
        }
    }

    /// <summary>
    /// Resizes the specified width.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="resizeType">Type of the resize.</param>
    public void ResizeToPixels(int width, int height, ResizeType resizeType)
    {
    }

    /// <summary>
    /// Resizes the specified width.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="resizeType">Type of the resize.</param>
    public void ResizeByScale(double width, double height, ResizeType resizeType)
    {
    }

    public void FillBackground(float scaleWidth, bool smooth, Color checkerColor)
    {
    }

    /// <summary>
    /// Shifts the stored position into the crop's coordinates. With Left = 10 and Top = 5, the
    /// point (30, 20) becomes (20, 15).
    /// </summary>
    public void CropTo(Rectangle bounds)
    {
        this.SetTransformedPosition(
            new PointF(
                this.GetPosition().X - bounds.Left,
                this.GetPosition().Y - bounds.Top));
    }

    /// <summary>
    /// News the matrix90 x.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix90X(PointF @base)
    {
        // The term (width - width) is always zero, so X becomes width + baseY - height.
        this.SetTransformedPosition(new PointF(
                this.width - (((this.width - this.width) - (@base.Y - this.height))),
                this.height + (@base.X - this.width)));
    }

    /// <summary>
    /// News the matrix90.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix90(PointF @base)
    {
        // With width 100, height 50 and base (10, 20), the result is (130, -40).
        this.SetTransformedPosition(new PointF(
                this.width - (@base.Y - this.height),
                this.height + (@base.X - this.width)));
    }

    /// <summary>
    /// News the matrix270 x.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix270Y(PointF @base)
    {
        this.SetTransformedPosition(new PointF(
                this.width - (@base.Y - this.height),
                this.height + ((this.height - this.height) - (@base.X - this.width))));
    }

    /// <summary>
    /// News the matrix270.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix270(PointF @base)
    {
        this.SetTransformedPosition(new PointF(
                this.width - ((this.width - this.width) - (@base.Y - this.height)),
                this.height + ((this.height - this.height) - (@base.X - this.width))));
    }

    /// <summary>
    /// News the matrix180 x.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix180Y(PointF @base)
    {
        // The point is mirrored across x = width, so base X 30 with width 100 gives 170; Y is
        // unchanged.
        this.SetTransformedPosition(new PointF(
                this.width + (this.width - @base.X),
                @base.Y));
    }

    /// <summary>
    /// News the matrix180 x.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix180X(PointF @base)
    {
        // The point is mirrored across y = height, and X is unchanged.
        this.SetTransformedPosition(new PointF(
                @base.X,
                this.height + (this.height - @base.Y)));
    }

    /// <summary>
    /// News the matrix180.
    /// </summary>
    /// <param name="base">The base.</param>
    private void NewMatrix180(PointF @base)
    {
        // The point is mirrored across both x = width and y = height.
        this.SetTransformedPosition(new PointF(
            this.width + (this.width - @base.X),
            this.height + (this.height - @base.Y)));
    }

    #endregion
}

#endregion
