/*
 * Holds a small element carrying two bytes and a print command, extension methods that decide
 * whether two brushes match field by field, and two reader subclasses. IsSameBrush checks the
 * brush kind and hands off to a per-kind comparer. The gradient comparers end in IsSameGeometry,
 * and it and the texture comparer end in IsSameStyle, so a brush matches only if every layer
 * agrees. A null on either side always yields false, so nothing matches null, not even another
 * null. TrailerBlockWriter and CursorReader hook into reading steps of their base classes.
 */
using System;

/// <summary>
/// Plain holder for two bytes with getters and setters; the constructor also stores the command in
/// the inherited ceoo field after the base constructor takes the context.
/// </summary>
internal sealed class ByteFlagPair : ElementHolder2
{
    private byte firstValue;
    private byte secondValue;

    public ByteFlagPair(ConvertContext context, PrintCommand command, byte first, byte second) : base(context)
    {
        ceoo = command;
        firstValue = first;
        secondValue = second;
    }

    public byte GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(byte value)
    {
        firstValue = value;
    }

    public byte GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(byte value)
    {
        secondValue = value;
    }
}

internal static class BrushComparer
{
    /// <summary>
    /// Both brushes must be non-null and report the same kind before any cast. Each case casts both
    /// sides; if left casts but right does not, right becomes null and the per-kind comparer
    /// returns false. For example, two Solid brushes where right is not a SolidFill give false
    /// rather than an exception.
    /// </summary>
    internal static bool IsSameBrush(this Brush3 left, Brush3 right)
    {
        if (left == null || right == null)
            return false;

        if (left.GetKind() != right.GetKind())
            return false;

        switch (left.GetKind())
        {
            // Kinds not listed, and listed kinds whose left object fails the cast, reach the final
            // return false, so such brushes never match, even the same instance compared with
            // itself.
            default:
                break;
            case BrushType3.Solid:
                var solid = left as SolidFill;
                if (solid == null)
                    return false;
                return IsSameSolidBrush(solid, right as SolidFill);
            case BrushType3.Hatch:
                var hatch = left as HatchEntityAdapter;
                if (hatch == null)
                    return false;
                return IsSameHatchBrush(hatch, right as HatchEntityAdapter);
            case BrushType3.Texture:
                var texture = left as TextureData;
                if (texture == null)
                    return false;
                return IsSameTextureBrush(texture, right as TextureData);
            case BrushType3.LinearGradient:
                var linear = left as LinearGradientFill;
                if (linear == null)
                    return false;
                return IsSameLinearGradientBrush(linear, right as LinearGradientFill);
            case BrushType3.PathGradient:
                var path = left as PathGradientFill;
                if (path == null)
                    return false;
                return IsSamePathGradientBrush(path, right as PathGradientFill);
        }

        return false;
    }

    internal static bool IsSameSolidBrush(this SolidFill left, SolidFill right)
    {
        if (left == null || right == null)
            return false;

        // Solid brushes match when the bwqz() values of their shapes are equal; nothing else about
        // them is compared.
        return left.GetShape().bwqz() == right.GetShape().bwqz();
    }

    internal static bool IsSameTextureBrush(this TextureData left, TextureData right)
    {
        if (left == null || right == null)
            return false;

        if (left.GetSampleFormat() != right.GetSampleFormat())
            return false;
        // float.Epsilon is the smallest positive float, so this passes only for values that are
        // equal or all but equal: 0.5 against 0.5000001 differ by about 1e-7 and fail.
        if (Math.Abs(left.GetMinimumValue() - right.GetMinimumValue()) > float.Epsilon)
            return false;

        // Paired arrays match only if both are null, or both have the same length and equal
        // elements in order; one null and one non-null fails. The same pattern is repeated below
        // for pixels, colors, scales, offsets and segments.
        if (left.GetMipLevels() != null)
        {
            if (right.GetMipLevels() == null)
                return false;
            if (left.GetMipLevels().Length != right.GetMipLevels().Length)
                return false;

            for (int q = 0; q < left.GetMipLevels().Length; q++)
            {
                if (left.GetMipLevels()[q].bwqz() != right.GetMipLevels()[q].bwqz())
                    return false;
            }
        }
        else if (right.GetMipLevels() != null)
            return false;

        if (left.GetPixelData() != null)
        {
            if (right.GetPixelData() == null)
                return false;
            if (left.GetPixelData().Length != right.GetPixelData().Length)
                return false;

            for (int u = 0; u < left.GetPixelData().Length; u++)
            {
                // Pixel entries are compared with != on the element type, in order.
                if (left.GetPixelData()[u] != right.GetPixelData()[u])
                    return false;
            }
        }
        else if (right.GetPixelData() != null)
            return false;

        // After the texture's own fields, the transform and owner must match too.
        return IsSameStyle(left, right);
    }

    internal static bool IsSameLinearGradientBrush(this LinearGradientFill left, LinearGradientFill right)
    {
        if (left == null || right == null)
            return false;

        // double.Epsilon makes the angle test effectively exact; any real rounding difference
        // between two computed angles fails it.
        if (Math.Abs(left.GetAngle() - right.GetAngle()) > double.Epsilon)
            return false;
        if (left.IsReversed() != right.IsReversed())
            return false;
        if (left.GetEndColor().bwqz() != right.GetEndColor().bwqz())
            return false;
        if (left.GetStartColor().bwqz() != right.GetStartColor().bwqz())
            return false;
        // Bounds and points use the != operator of their own types.
        if (left.GetBounds() != right.GetBounds())
            return false;
        if (left.GetStartPoint() != right.GetStartPoint())
            return false;
        if (left.GetEndPoint() != right.GetEndPoint())
            return false;
        // Gradient stops, offsets and segments are checked by the shared geometry comparison,
        // which in turn checks style.
        return IsSameGeometry(left, right);
    }

    internal static bool IsSamePathGradientBrush(this PathGradientFill left, PathGradientFill right)
    {
        if (left == null || right == null)
            return false;

        if (left.GetCenterColor().bwqz() != right.GetCenterColor().bwqz())
            return false;

        if (left.GetSurroundColors() != null)
        {
            if (right.GetSurroundColors() == null)
                return false;
            if (left.GetSurroundColors().Length != right.GetSurroundColors().Length)
                return false;

            for (int k = 0; k < left.GetSurroundColors().Length; k++)
            {
                if (left.GetSurroundColors()[k].bwqz() != right.GetSurroundColors()[k].bwqz())
                    return false;
            }
        }
        else if (right.GetSurroundColors() != null)
            return false;

        if (left.GetFocusPoint() != right.GetFocusPoint())
            return false;
        if (left.GetBoundsRect() != right.GetBoundsRect())
            return false;

        if (left.GetPathData() != null)
        {
            if (right.GetPathData() == null)
                return false;
            // Each minimum starts at MaxValue and each maximum at MinValue, the usual seeds for a
            // running minimum and maximum filled in by the call below. Only the resulting vectors
            // are compared, not the path data itself. Z is compared as well, though these
            // constructors set only two coordinates.
            Vector3D2 minLeft = new Vector3D2(double.MaxValue, double.MaxValue);
            Vector3D2 maxLeft = new Vector3D2(double.MinValue, double.MinValue);
            Vector3D2 minRight = new Vector3D2(double.MaxValue, double.MaxValue);
            Vector3D2 maxRight = new Vector3D2(double.MinValue, double.MinValue);
            left.GetPathData().__n492bce4b6be1f3cd12c34201(ref minLeft, ref maxLeft, null, false);
            right.GetPathData().__n492bce4b6be1f3cd12c34201(ref minRight, ref maxRight, null, false);
            if (Math.Abs(minLeft.GetX() - minRight.GetX()) > double.Epsilon)
                return false;
            if (Math.Abs(minLeft.GetY() - minRight.GetY()) > double.Epsilon)
                return false;
            if (Math.Abs(minLeft.GetZ() - minRight.GetZ()) > double.Epsilon)
                return false;
            if (Math.Abs(maxLeft.GetX() - maxRight.GetX()) > double.Epsilon)
                return false;
            if (Math.Abs(maxLeft.GetY() - maxRight.GetY()) > double.Epsilon)
                return false;
            if (Math.Abs(maxLeft.GetZ() - maxRight.GetZ()) > double.Epsilon)
                return false;
        }
        else if (right.GetPathData() != null)
            return false;

        return IsSameGeometry(left, right);
    }

    /// <summary>
    /// Compares the scale and offset arrays within float.Epsilon, then the segments pairwise by
    /// cofr().bwqz() and coft(), and finally hands off to the style check. Arrays must be null on
    /// both sides or have equal lengths.
    /// </summary>
    internal static bool IsSameGeometry(this SegmentCollectionBase left, SegmentCollectionBase right)
    {
        if (left == null || right == null)
            return false;

        if (left.GetScales() != null)
        {
            if (right.GetScales() == null)
                return false;
            if (left.GetScales().Length != right.GetScales().Length)
                return false;

            for (int i = 0; i < left.GetScales().Length; i++)
            {
                if (Math.Abs(left.GetScales()[i] - right.GetScales()[i]) > float.Epsilon)
                    return false;
            }
        }
        else if (right.GetScales() != null)
            return false;

        if (left.GetOffsets() != null)
        {
            if (right.GetOffsets() == null)
                return false;
            if (left.GetOffsets().Length != right.GetOffsets().Length)
                return false;

            for (int n = 0; n < left.GetOffsets().Length; n++)
            {
                if (Math.Abs(left.GetOffsets()[n] - right.GetOffsets()[n]) > float.Epsilon)
                    return false;
            }
        }
        else if (right.GetOffsets() != null)
            return false;

        if (left.GetSegments() != null)
        {
            if (right.GetSegments() == null)
                return false;
            if (left.GetSegments().Length != right.GetSegments().Length)
                return false;

            for (int s = 0; s < left.GetSegments().Length; s++)
            {
                if (left.GetSegments()[s].cofr().bwqz() != right.GetSegments()[s].cofr().bwqz())
                    return false;
                if (Math.Abs(left.GetSegments()[s].coft() - right.GetSegments()[s].coft()) > float.Epsilon)
                    return false;
            }
        }
        else if (right.GetSegments() != null)
            return false;

        return IsSameStyle(left, right);
    }

    /// <summary>
    /// A non-null left transform is compared with Equals, which receives right's transform even
    /// when it is null. Owners are compared with ==.
    /// </summary>
    internal static bool IsSameStyle(this TransformedElement left, TransformedElement right)
    {
        if (left == null || right == null)
            return false;

        if (left.GetTransform() != null)
        {
            if (!left.GetTransform().Equals(right.GetTransform()))
                return false;
        }
        else if (right.GetTransform() != null)
            return false;

        return left.GetOwner() == right.GetOwner();
    }

    internal static bool IsSameHatchBrush(this HatchEntityAdapter left, HatchEntityAdapter right)
    {
        if (left == null || right == null)
            return false;

        // Hatch brushes match when the bwqz() values of both boundaries agree and the patterns are
        // equal under ==.
        if (left.GetSecondaryBoundary().bwqz() != right.GetSecondaryBoundary().bwqz())
            return false;
        if (left.GetPrimaryBoundary().bwqz() != right.GetPrimaryBoundary().bwqz())
            return false;
        if (left.GetPrimaryBoundary().bwqz() != right.GetPrimaryBoundary().bwqz())
            return false;
        return left.GetPattern() == right.GetPattern();
    }
}

/// <summary>
/// Reads the trailer of a solid entry once the base check succeeds.
/// </summary>
internal sealed class TrailerBlockWriter : ExtendedObjectBase
{
    public override bool HasExtendedData()
    {
        // If the base reports no extended data, nothing further is read and false is returned.
        if (!base.HasExtendedData())
            return false;
        // The bit is read and discarded so that the following point starts at the correct place.
        ReadBit();
        Read3DPointInto(GetSolid().Position);
        // The length is taken after the reads above, from the current position up to one before
        // the owner handle. For example, an owner handle of 120 and a position of 100 give a
        // length of 19.
        long length = GetOwnerHandle() - GetPosition() - 1;
        // The solid receives a BitBuffer over that span of the same stream, starting at the
        // current position.
        GetSolid().fpwe(new BitBuffer(GetStream(), GetPosition(), length));
        return true;
    }
}

/// <summary>
/// Adds a read step at the start and at the end of the base class's reading.
/// </summary>
internal class CursorReader : CadLoftedSurfaceWrapper
{
    protected override void OnReadStart()
    {
        // An int is read at the start and discarded, so the base class's reads begin after it.
        ReadInt();
    }

    protected override void OnReadEnd()
    {
        // At the end, the reader's method is called with 0.
        reader.__nad87f27a3909a6a8f8c55e35(0);
    }
}
