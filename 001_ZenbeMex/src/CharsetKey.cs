/*
 * Holds an immutable pair of byte-sized values, lead and trail, with predefined shared instances,
 * a two-short stream format and value equality. CreatePair and ReadFrom send lead 8 through a
 * switch that returns the matching static instance for known trails, so common keys read from a
 * stream reuse the shared objects. Other pairs get a new instance. Equality and hashing compare
 * only the two values, so a shared instance and a fresh one with the same pair are
 * interchangeable.
 */
using System;
using System.IO;

internal sealed class CharsetKey
{
    private readonly short leadByte;
    private readonly short trailByte;

    public CharsetKey(short lead, short trail)
    {
        // Masking with 255 rejects anything outside 0..255, negatives included: 300 & 255 is 44
        // and -1 & 255 is 255, so both throw.
        if ((lead & 255) != lead)
            throw new ArgumentException(StringTable2.Lookup(-2077843985), StringTable2.Lookup(-2077844457));

        if ((trail & 255) != trail)
            throw new ArgumentException(StringTable2.Lookup(-2077843985), StringTable2.Lookup(-2077844468));

        leadByte = lead;
        trailByte = trail;
    }

    public static readonly CharsetKey Code26 = FromCode(2074);
    public static readonly CharsetKey Code27 = FromCode(2075);
    public static readonly CharsetKey Code28 = FromCode(2076);
    public static readonly CharsetKey Code7 = FromCode(2055);
    public static readonly CharsetKey Code8 = FromCode(2056);
    public static readonly CharsetKey Code8x64 = Create(8, 64);
    public static readonly CharsetKey Code8x65 = Create(8, 65);
    public static readonly CharsetKey Code4 = FromCode(2052);
    public static readonly CharsetKey Code5 = FromCode(2053);
    public static readonly CharsetKey Code6 = FromCode(2054);
    public static readonly CharsetKey Code9 = FromCode(2057);
    public static readonly CharsetKey Code10 = FromCode(2058);
    public static readonly CharsetKey Code11 = FromCode(2059);

    /// <summary>
    /// Lead 8 goes through the table of shared instances. Any other lead makes a new key, which the
    /// constructor still range-checks.
    /// </summary>
    public static CharsetKey CreatePair(short lead, short trail)
    {
        if (lead == 8)
            return FromSecondary(trail);

        return Create(lead, trail);
    }

    private static CharsetKey FromSecondary(short trail)
    {
        switch (trail)
        {
            case 7:
                return Code7;
            case 8:
                return Code8;
            case 64:
                return Code8x64;
            case 65:
                return Code8x65;
            case 4:
                return Code4;
            case 5:
                return Code5;
            case 6:
                return Code6;
            case 9:
                return Code9;
            case 10:
                return Code10;
            case 11:
                return Code11;
            case 26:
                return Code26;
            case 27:
                return Code27;
            case 28:
                return Code28;
            // Trails not listed still yield a valid key, just not a shared instance.
            default:
                return Create(8, trail);
        }
    }

    private static CharsetKey FromCode(int code)
    {
        short lead = LanguageCodes.HighByte(code);
        short trail = LanguageCodes.LowByte(code);
        return Create(lead, trail);
    }

    private static CharsetKey Create(short lead, short trail)
    {
        return new CharsetKey(lead, trail);
    }

    public short LeadByte()
    {
        return leadByte;
    }

    public short TrailByte()
    {
        return trailByte;
    }

    /// <summary>
    /// Writes lead, then trail; ReadFrom reads them back in the same order.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        ArrayHelper.WriteInt16(LeadByte(), stream);
        ArrayHelper.WriteInt16(TrailByte(), stream);
    }

    public static CharsetKey ReadFrom(Stream stream)
    {
        // Values outside 0..255 read from the stream reach the constructor through CreatePair and
        // make it throw ArgumentException.
        short lead = ArrayHelper.ReadInt16(stream);
        short trail = ArrayHelper.ReadInt16(stream);

        return CreatePair(lead, trail);
    }

    public override bool Equals(object obj)
    {
        // A null argument fails this test, so Equals(null) is false.
        if (!(obj is CharsetKey))
            return false;

        CharsetKey other = (CharsetKey)obj;

        return other.LeadByte() == this.LeadByte() && other.TrailByte() == this.TrailByte();
    }

    public override int GetHashCode()
    {
        // Both values fit in 8 bits, so shifting the lead by 16 keeps them apart: lead 8 with
        // trail 64 gives 524288 | 64 = 524352.
        return (this.LeadByte() << 16) | this.TrailByte();
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076718641) + TypeCodeHelper.Describe(this.LeadByte()) + StringTable2.Lookup(-2076897292)
            + CodeMapper.DescribeWithCode(this.TrailByte()) + StringTable2.Lookup(-2076769271);
    }
}
