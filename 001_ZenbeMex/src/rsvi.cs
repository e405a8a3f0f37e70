/*
 * Holds a non-negative big number as a bit string that is read from a stream and written as a
 * 16-bit bit length followed by its magnitude bytes, maps GDI+ line join, cap, dash cap and wrap
 * mode values to looked-up name strings, and defines a layout node whose content width is its
 * container's width capped at a fixed limit.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class DerBitString : Asn1Object
{
    public DerBitString(PeekableStream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077980894));

        // The byte count is the bit count rounded up to whole bytes, so 9 bits gives (9 + 7) / 8 =
        // 2 bytes; zero bits gives an empty buffer.
        byte[] imageData = new byte[(StreamLength.GetBitCount(stream) + 7) / 8];
        stream.ReadFully(imageData);
        // Sign argument 1 builds the value from the raw bytes.
        bits = new BigNumber(1, imageData);
    }

    public DerBitString(BigNumber block)
    {
        if (block == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077980833));

        // Only negative values are rejected; zero is accepted.
        if (block.Sign() < 0)
            throw new ArgumentException(StringTable2.Lookup(-2077980844), StringTable2.Lookup(-2077980810));

        bits = block;
    }

    public BigNumber GetBits()
    {
        return bits;
    }

    public override void WriteTo(BinaryObjectWriter writer)
    {
        // The bit length is narrowed to short before writing, and a reader needs it to know how
        // many bytes follow.
        writer.WriteInt16((short)bits.BitLength());
        byte[] data = bits.ToByteArray();
        int count = (bits.BitLength() + 7) / 8;
        byte[] trimmed = new byte[count];
        // Only the last count bytes of the array are kept, dropping any extra leading bytes. For
        // example, 12 bits with a 3-byte array copies bytes 1 and 2.
        Array.Copy(data, data.Length - count, trimmed, 0, count);
        writer.WriteBytes(trimmed);
    }

    /// <summary>
    /// Reads a byte block and builds the number from it with sign argument 1.
    /// </summary>
    internal static BigNumber ReadFrom(Expression3 stream)
    {
        byte[] icm = stream.ReadBytes(false);
        return new BigNumber(1, icm);
    }

    #region fields
    private readonly BigNumber bits;
    #endregion
}

internal static class SvgStrokeNames
{
    #region helper methods

    internal static double ToPixels(double val)
    {
        // Multiplies by 96, then rounds through UnitConverter.
        return UnitConverter.Round(val * 96.0);
    }

    internal static string LineJoinName(LineJoin join)
    {
        switch (join)
        {
            case LineJoin.Bevel: return StringTable2.Lookup(-2076719432);
            case LineJoin.Miter: return StringTable2.Lookup(-2076719436);
            // MiterClipped shares Miter's lookup key.
            case LineJoin.MiterClipped: return StringTable2.Lookup(-2076719436);
            case LineJoin.Round: return StringTable2.Lookup(-2076719456);
            // Unlisted join values fall back to Bevel's key.
            default: return StringTable2.Lookup(-2076719432);
        }
    }

    internal static string LineCapName(LineCap cap)
    {
        switch (cap)
        {
            case LineCap.Flat: return StringTable2.Lookup(-2076719396);
            case LineCap.Round: return StringTable2.Lookup(-2076719456);
            case LineCap.Square: return StringTable2.Lookup(-2076719415);
            case LineCap.Triangle: return StringTable2.Lookup(-2076719420);
            case LineCap.NoAnchor: return StringTable2.Lookup(-2076719396);
            case LineCap.SquareAnchor: return StringTable2.Lookup(-2076719415);
            case LineCap.RoundAnchor: return StringTable2.Lookup(-2076719456);
            case LineCap.DiamondAnchor: return StringTable2.Lookup(-2076719396);
            case LineCap.ArrowAnchor: return StringTable2.Lookup(-2076719396);
            case LineCap.AnchorMask: return StringTable2.Lookup(-2076719396);
            case LineCap.Custom: return StringTable2.Lookup(-2076719396);
            // Unlisted cap values fall back to Square's key. Several anchor and custom caps share
            // Flat's key.
            default: return StringTable2.Lookup(-2076719415);
        }
    }

    internal static string DashCapName(DashCap cap)
    {
        switch (cap)
        {
            case DashCap.Flat: return StringTable2.Lookup(-2076719396);
            case DashCap.Round: return StringTable2.Lookup(-2076719456);
            case DashCap.Triangle: return StringTable2.Lookup(-2076719420);
            default: return StringTable2.Lookup(-2076719415);
        }
    }

    internal static string WrapModeName(WrapMode mode)
    {
        switch (mode)
        {
            case WrapMode.Clamp: return StringTable2.Lookup(-2076939626);
            case WrapMode.Tile: return StringTable2.Lookup(-2076719371);
            case WrapMode.TileFlipX: return StringTable2.Lookup(-2076719390);
            case WrapMode.TileFlipY: return StringTable2.Lookup(-2076706530);
            case WrapMode.TileFlipXY: return StringTable2.Lookup(-2076706550);
            // Unlisted modes fall back to Clamp's key.
            default: return StringTable2.Lookup(-2076939626);
        }
    }
    #endregion
}

internal sealed class BoundedExtentNode : Asn1Node
{
    internal BoundedExtentNode()
        : base(9244)
    {
    }

    internal override int ContentWidth
    {
        get
        {
            // With no container the width is 0, so the result is 0.
            int size = GetContainer() != null ? GetContainer().Width() : 0;
            int thumbSize = UnitConverter.RoundToInt(143.5);

            // The result never exceeds the rounded 143.5.
            return Math.Min(size, thumbSize);
        }
    }

    internal override LayoutEntity Clone()
    {
        // A fresh instance is created first so that CopyTo can fill in the shared state.
        LayoutEntity clone = new BoundedExtentNode();
        CopyTo(clone);

        return clone;
    }
}
