/// <summary>
/// Character map for one contiguous range of codes. Parse reads two unused big-endian values, the
/// first code, the count and then one glyph id per code, before calling base.Parse. GetGlyphIndex
/// returns 0 outside the first code to the first code plus the count minus one. BuildCharMap loops
/// one code past the range, and that code yields 0 and is skipped with any other 0 glyph. Each
/// remaining code gets a Bounds built from kern.d values, added with ret.d and also with ret.v when
/// Top() is 0.
/// </summary>
internal sealed class SequentialGlyphMap : CharacterMapBase
{
    private ushort _firstCode; // first character code
    private ushort _codesCount; // number of character codes
    private ushort[] _glyphIds; // glyph index for each character code

    public SequentialGlyphMap(GlyphInput input) : base(3, 1, input)
    {
    }

    public SequentialGlyphMap(ushort platformId, ushort encodingId, GlyphInput input) : base(platformId, encodingId, input)
    {
    }

    internal override void Parse(BigEndianReader reader)
    {
        reader.ReadBigEndianUInt16(); // format number: not used here.
        reader.ReadBigEndianUInt16(); // length: not used here.
        this._firstCode = reader.ReadBigEndianUInt16();
        this._codesCount = reader.ReadBigEndianUInt16();
        _glyphIds = new ushort[_codesCount];
        for (int i = 0; i < _codesCount; ++i)
        {
            _glyphIds[i] = reader.ReadBigEndianUInt16();
        }

        base.Parse(reader);
    }

    public override int GetGlyphIndex(int code)
    {
        if (code < this._firstCode || code >= this._firstCode + this._codesCount)
        {
            return 0;
        }

        return this._glyphIds[code - this._firstCode];
    }

    internal override CharMap BuildCharMap(CharMapSource kern)
    {
        // go through each code point
        var ret = new CharMap(((FontFile)(object)d()).ihw());
        for (int g = this._firstCode; g <= this._firstCode + this._codesCount; g++)
        {
            int glyph = GetGlyphIndex(g);
            if (glyph != 0)
            {
                ValuePair leftRight = kern.d(glyph);
                Bounds ggi = new Bounds((char)g, glyph, leftRight.index, leftRight.delta);
                ret.d(ggi);
                if (ggi.Top() == 0)
                {
                    ret.v(ggi);
                }
            }
        }

        return ret;
    }
}
