/*
 * Splits a 16.16 fixed-point coordinate, rounded by adding half a unit, between the cell it falls
 * in and the cell before it, passing complementary 8-bit weights to base.d().YU2iFd. EncodeForward
 * uses the first coordinate and scales both weights by alpha. EncodeBackward uses the second
 * coordinate with unscaled weights and passes first minus origin as a row offset. A zero weight is
 * skipped, and each method returns its input coordinate.
 */
using System;

/// <summary>
///     Splits a fixed-point coordinate between two neighbouring cells.
/// </summary>
internal sealed class FractionalSplitter : RangeCoderBase
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="FractionalSplitter" /> class.
    /// </summary>
    public FractionalSplitter()
    {
    }

    public override int EncodeForward(int origin, int first, int second, int alpha)
    {
        Span<short> rowOffsets = stackalloc short[] { 1, 0 };
        Span<byte> grays = stackalloc byte[1];

        // For first = 0x00024000 (2.25), adding 0x8000 gives 0x0002C000, so px is 2 and unit is
        // 192, and cell 1 gets the 255 - 192 = 63 share.
        first += 32768;
        var px = first >> 16;
        var unit = (byte)(first >> 8);
        uint gray = (uint)FixedPoint.MulShiftRight6(unit, alpha);
        if (gray != 0)
        {
            grays[0] = (byte)gray;
            base.d().YU2iFd(origin, px, grays, rowOffsets);
        }

        gray = (uint)FixedPoint.MulShiftRight6(255 - unit, alpha);
        if (gray != 0)
        {
            grays[0] = (byte)gray;
            base.d().YU2iFd(origin, px - 1, grays, rowOffsets);
        }

        return first - 32768;
    }

    public override int EncodeBackward(int origin, int first, int second, int alpha)
    {
        Span<short> rowOffsets = stackalloc short[2];
        Span<byte> grays = stackalloc byte[1];

        var offset = first - origin;
        // The cast to short truncates offsets outside the short range.
        rowOffsets[0] = (short)offset;
        rowOffsets[1] = 0;
        second += 32768;
        var py = second >> 16;
        var unit = (byte)(second >> 8);

        if (unit != 0)
        {
            grays[0] = unit;
            base.d().YU2iFd(origin, py, grays, rowOffsets);
        }

        unit = (byte)(255 - unit);
        if (unit != 0)
        {
            grays[0] = unit;
            base.d().YU2iFd(origin, py - 1, grays, rowOffsets);
        }

        return second - 32768;
    }
}
