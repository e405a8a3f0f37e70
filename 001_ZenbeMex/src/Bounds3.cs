/*
 * Keeps three integer bounds. MergeFrom widens each one to the larger of its own value and another
 * Bounds3's value, and ClampAll caps each at 31680. Setting mFine through Top(int) raises mWidth
 * to match, so mWidth does not fall below mFine.
 */
using System;

internal sealed class Bounds3
{
    internal Bounds3()
    {
    }


    internal Bounds3(Bounds3 value)
    {
        Left(value.Top());
        Top(value.Bottom());
        Bottom(value.Right());
    }


    /// <summary>
    /// The width argument is stored in mFine through Top(int), and fine is stored in mWidth through
    /// Bottom(int).
    /// </summary>
    internal Bounds3(int max, int width, int fine)
    {
        Left(max);
        Top(width);
        Bottom(fine);
    }


    internal void MergeFrom(ColumnEdge ple)
    {
        Bounds3 rulerInfo = ple.ctqd();

        Left(Math.Max(Top(), rulerInfo.Top()));
        Top(Math.Max(Bottom(), rulerInfo.Bottom()));
        // When ple.ctpx().fjaz() is true, the other bounds' mWidth is merged; otherwise its mFine
        // is merged.
        int fineShift = ple.ctpx().fjaz() ? rulerInfo.Right() : rulerInfo.Bottom();
        Bottom(Math.Max(Right(), fineShift));

        Bottom(Math.Max(Right(), Bottom()));
    }


    internal int Top()
    {
        return mMax;
    }


    internal void Left(int value)
    {
        if (value < 0)
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247351160));

        mMax = value;
    }


    internal int Bottom()
    {
        return mFine;
    }


    internal void Top(int value)
    {
        mFine = value;

        if (Right() < Bottom())
            Bottom(Bottom());
    }


    internal int Right()
    {
        return mWidth;
    }


    internal void Bottom(int value)
    {
        mWidth = value;
    }


    internal void ClampAll()
    {
        Left(Math.Min(Top(), 31680));
        Top(Math.Min(Bottom(), 31680));
        Bottom(Math.Min(Right(), 31680));
    }


    private int mMax;
    private int mWidth;
    private int mFine;
}
