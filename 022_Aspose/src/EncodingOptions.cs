/*
 * Holds three encoding choices, which default to associated alpha, little-endian byte order and
 * chunky planar layout. Each setter checks the integer value of its enum against a fixed range
 * before storing it.
 */
using System;

internal sealed class EncodingOptions
{
    private ByteOrderKind byteOrderMode;

    private AlphaMode alphaMode;

    private PlanarKind planarMode;

    public EncodingOptions()
    {
        this.alphaMode = AlphaMode.Associated;
        this.byteOrderMode = ByteOrderKind.LittleEndian;
        this.planarMode = PlanarKind.Chunky;
    }

    public ByteOrderKind GetByteOrderMode()
    {
        return this.byteOrderMode;
    }

    public void SetByteOrderMode(ByteOrderKind value)
    {
        // Only 0 and 1 pass. Any other cast integer throws before the field is assigned, so the
        // previous setting stays in place.
        if ((int)value < 0 || (int)value > 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109220392));
        }

        this.byteOrderMode = value;
    }

    public AlphaMode GetAlphaMode()
    {
        return this.alphaMode;
    }

    public void SetAlphaMode(AlphaMode value)
    {
        // The same two-value rule as byte order; for example, (AlphaMode)2 throws and leaves the
        // alpha mode unchanged.
        if ((int)value < 0 || (int)value > 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109220439));
        }

        this.alphaMode = value;
    }

    public PlanarKind GetPlanarMode()
    {
        return this.planarMode;
    }

    public void SetPlanarMode(PlanarKind value)
    {
        // Planar mode accepts three values, 0 through 2, unlike the two-valued byte order and
        // alpha settings.
        if ((int)value < 0 || (int)value > 2)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109220418));
        }

        this.planarMode = value;
    }
}
