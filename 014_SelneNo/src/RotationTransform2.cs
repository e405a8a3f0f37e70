/*
 * Follows one point through the rotate, flip and crop steps of an image transform, using the
 * center fixed at construction as the pivot for every rotation and mirror. A caller sets
 * PointToTransform, calls Rotate or Crop, then reads TransformedPoint. Crop, like Rotate, reads
 * PointToTransform afresh, so a Crop after a Rotate replaces the rotated result instead of
 * building on it. GetRotatedOffset is static and does not touch this state: it gives an origin
 * offset for an image of a given size under each RotateFlipType.
 */
using System;

using SelneNo;
using SelneNo.CoreExceptions;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization writes only the members marked JsonProperty: the two center coordinates and
/// the input and output points.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RotationTransform2 : IImageTransform
{
    /// <summary>
    /// X coordinate of the center
    /// </summary>
    [JsonProperty]
    private float centerX;
    /// <summary>
    /// Y coordinate of the center
    /// </summary>
    [JsonProperty]
    private float centerY;

    private SelneNo.PointF pointToTransform;

    private SelneNo.PointF transformedPoint;

    /// <summary>
    /// The center is stored as given, without checks, and must be in the same coordinate space as
    /// the points it pivots.
    /// </summary>
    public RotationTransform2(float centerX, float centerY)
    {
        this.centerX = centerX;
        this.centerY = centerY;
    }

    /// <summary>
    /// Point to transform
    /// </summary>
    [JsonProperty]
    public SelneNo.PointF PointToTransform
    {
        get
        {
            return pointToTransform;
        }
        set
        {
            pointToTransform = value;
        }
    }

    /// <summary>
    /// Transformed point
    /// </summary>
    [JsonProperty]
    public SelneNo.PointF TransformedPoint
    {
        get
        {
            return transformedPoint;
        }
        // Only code inside the class can set this, so it changes only through Rotate and Crop.
        private set
        {
            transformedPoint = value;
        }
    }

    /// <summary>
    /// Gets the offset of the origin for the given rotate flip type
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="rotateFlipType"></param>
    /// <returns></returns>
    public static SelneNo.Point GetRotatedOffset(int width, int height, SelneNo.RotateFlipType rotateFlipType)
    {
        // Each coordinate of the result is 0, width or height, and quarter turns can put height in
        // X or width in Y. Example: width 100 and height 50 give (50, 0) for Rotate90FlipNone and
        // (0, 100) for Rotate270FlipNone.
        switch (rotateFlipType)
        {
            case RotateFlipType.RotateNoneFlipNone:
                {
                    return new SelneNo.Point(0, 0);
                }
            case RotateFlipType.Rotate90FlipNone:
                {
                    var point = new SelneNo.Point(height, 0);
                    return point;
                }
            case RotateFlipType.Rotate180FlipNone:
                {
                    var point = new SelneNo.Point(width, height);
                    return point;
                }
            case RotateFlipType.Rotate270FlipNone:
                {
                    return new SelneNo.Point(0, width);
                }
            case RotateFlipType.RotateNoneFlipX:
                {
                    return new SelneNo.Point(width, 0);
                }
            case RotateFlipType.Rotate90FlipX:
                {
                    return new SelneNo.Point(0, 0);
                }
            case RotateFlipType.Rotate180FlipX:
                {
                    return new SelneNo.Point(0, height);
                }
            case RotateFlipType.Rotate270FlipX:
                {
                    return new SelneNo.Point(height, width);
                }
            case RotateFlipType.RotateNoneFlipY:
                {
                    return new SelneNo.Point(0, height);
                }
            case RotateFlipType.Rotate90FlipY:
                {
                    return new SelneNo.Point(height, width);
                }
            case RotateFlipType.Rotate180FlipY:
                {
                    return new SelneNo.Point(width, 0);
                }
            case RotateFlipType.Rotate270FlipY:
                {
                    return new SelneNo.Point(0, 0);
                }
            case RotateFlipType.RotateNoneFlipXY:
                {
                    return new SelneNo.Point(width, height);
                }
            case RotateFlipType.Rotate90FlipXY:
                {
                    return new SelneNo.Point(0, width);
                }
            case RotateFlipType.Rotate180FlipXY:
                {
                    return new SelneNo.Point(0, 0);
                }
            case RotateFlipType.Rotate270FlipXY:
                {
                    return new SelneNo.Point(height, 0);
                }
            default:
                // Reached for any value the cases above do not match.
                throw new ArgumentException(StringDecoder.DecodeString(312822600));
        }
    }

    public void Rotate(SelneNo.RotateFlipType rotateFlipType)
    {
        // Each case pair names the same net transform. Every mapping starts from PointToTransform,
        // so repeated calls do not compound. RotateNoneFlipNone and Rotate180FlipXY pass the point
        // through unchanged.
        switch (rotateFlipType)
        {
            case SelneNo.RotateFlipType.Rotate180FlipNone:
            case SelneNo.RotateFlipType.RotateNoneFlipXY:
                ApplyRotate180(PointToTransform);
                break;
            case SelneNo.RotateFlipType.Rotate180FlipX:
            case SelneNo.RotateFlipType.RotateNoneFlipY:
                ApplyFlipY(PointToTransform);
                break;
            case SelneNo.RotateFlipType.RotateNoneFlipX:
            case SelneNo.RotateFlipType.Rotate180FlipY:
                ApplyFlipX(PointToTransform);
                break;
            case SelneNo.RotateFlipType.Rotate270FlipNone:
            case SelneNo.RotateFlipType.Rotate90FlipXY:
                ApplyRotate270(PointToTransform);
                break;
            case SelneNo.RotateFlipType.Rotate270FlipX:
            case SelneNo.RotateFlipType.Rotate90FlipY:
                ApplyRotate270FlipX(PointToTransform);
                break;
            case SelneNo.RotateFlipType.Rotate90FlipNone:
            case SelneNo.RotateFlipType.Rotate270FlipXY:
                ApplyRotate90(PointToTransform);
                break;
            case SelneNo.RotateFlipType.Rotate90FlipX:
            case SelneNo.RotateFlipType.Rotate270FlipY:
                ApplyRotate90FlipX(PointToTransform);
                break;
            case SelneNo.RotateFlipType.RotateNoneFlipNone:
            case SelneNo.RotateFlipType.Rotate180FlipXY:
                TransformedPoint = PointToTransform;
                break;
            default:
                // An unmatched value raises ImageException here, where GetRotatedOffset raises
                // ArgumentException, and TransformedPoint keeps its previous value.
                throw new ImageException(StringDecoder.DecodeString(312894723));
        }
    }

    public void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType)
    {
    }

    public void Resize(double widthPercent, double heightPercent, SelneNo.ResizeType resizeType)
    {
    }

    public void SetBackground(float angle, bool expandImage, SelneNo.Color background)
    {
    }

    /// <summary>
    /// This method crops the point
    /// </summary>
    /// <param name="rectangle"></param>
    public void Crop(SelneNo.Rectangle rectangle)
    {
        // Moves the point into the crop rectangle's frame by subtracting the rectangle's Left and
        // Top; the center plays no part. Example: point (30, 40) with Left 10 and Top 5 gives (20,
        // 35). A point outside the rectangle keeps its negative or out-of-range coordinates.
        var pointToTransform = PointToTransform;
        TransformedPoint = new SelneNo.PointF(pointToTransform.X - rectangle.Left,
            pointToTransform.Y - rectangle.Top);
    }

    /// <summary>
    /// The centerX - centerX term is zero, so X becomes centerX + (Y - centerY) and Y becomes
    /// centerY + (X - centerX). The offsets from the center trade places, a mirror across the
    /// diagonal through the center. Example: center (10, 10) and point (10, 13) give (13, 10).
    /// </summary>
    private void ApplyRotate90FlipX(SelneNo.PointF pointToTransform)
    {
        TransformedPoint = new SelneNo.PointF(centerX - (centerX - centerX - (pointToTransform.Y - centerY)), centerY + (pointToTransform.X - centerX));
    }

    /// <summary>
    /// The offset (dx, dy) from the center becomes (-dy, dx). Example: center (10, 10) maps point
    /// (12, 10) to (10, 12) and point (10, 13) to (7, 10).
    /// </summary>
    private void ApplyRotate90(SelneNo.PointF pointToTransform)
    {
        TransformedPoint = new SelneNo.PointF(centerX - (pointToTransform.Y - centerY), centerY + (pointToTransform.X - centerX));
    }

    /// <summary>
    /// The centerY - centerY term is zero, so Y becomes centerY - (X - centerX). The offset (dx,
    /// dy) becomes (-dy, -dx), a mirror across the other diagonal. Example: center (10, 10) and
    /// point (12, 10) give (10, 8).
    /// </summary>
    private void ApplyRotate270FlipX(SelneNo.PointF pointToTransform)
    {
        TransformedPoint = new SelneNo.PointF(centerX - (pointToTransform.Y - centerY), centerY + (centerY - centerY - (pointToTransform.X - centerX)));
    }

    /// <summary>
    /// Both zero-valued terms drop out, and (dx, dy) becomes (dy, -dx), which undoes ApplyRotate90.
    /// Example: center (10, 10) maps point (12, 10) to (10, 8) and point (10, 13) to (13, 10).
    /// </summary>
    private void ApplyRotate270(SelneNo.PointF pointToTransform)
    {
        TransformedPoint = new SelneNo.PointF(centerX - (centerX - centerX - (pointToTransform.Y - centerY)), centerY + (centerY - centerY - (pointToTransform.X - centerX)));
    }

    private void ApplyFlipX(SelneNo.PointF pointToTransform)
    {
        // Mirrors X about the center and keeps Y: center X 10 with point X 13 gives 7.
        TransformedPoint = new SelneNo.PointF(centerX + (centerX - pointToTransform.X), pointToTransform.Y);
    }

    private void ApplyFlipY(SelneNo.PointF pointToTransform)
    {
        // Mirrors Y about the center and keeps X: center Y 10 with point Y 4 gives 16.
        TransformedPoint = new SelneNo.PointF(pointToTransform.X, centerY + (centerY - pointToTransform.Y));
    }

    private void ApplyRotate180(SelneNo.PointF pointToTransform)
    {
        // Mirrors both axes, which is a half turn about the center: center (10, 10) and point (12,
        // 13) give (8, 7).
        TransformedPoint = new SelneNo.PointF(centerX + (centerX - pointToTransform.X), centerY + (centerY - pointToTransform.Y));
    }
}
