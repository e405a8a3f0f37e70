/*
 * Maps character codes of a named encoding to Unicode code points by way of glyph names. A
 * constructor loads the source table of glyph names by code and the target table of codes by glyph
 * name, and BuildMap combines them with optional overrides into codeMap. Normalize then runs every
 * char through MapCode. Only Unicode is accepted as a target.
 */
using System;
using System.Collections.Generic;

internal sealed partial class CharMapper : LigatureNormalizer
{
    private readonly IReadOnlyDictionary<int, int> codeMap;

    internal CharMapper(CharEncoding source, CharEncoding target, IDictionary<int, string> overrides)
    {
        // With no source encoding, codeMap stays null and no tables are loaded.
        if (source == CharEncoding.None)
        {
            this.codeMap = null;
            return;
        }
        if (source == CharEncoding.Unicode)
            throw new InvalidOperationException(StringTable.GetString(1246900397));

        // The target is resolved before the source, so an unsupported target throws
        // ArgumentException even when the source is also bad.
        IReadOnlyDictionary<string, int> codeByGlyph = GetCodeByGlyph(target);
        IReadOnlyDictionary<int, string> glyphByCode = GetGlyphByCode(source);
        this.codeMap = BuildMap(glyphByCode, codeByGlyph, overrides);
    }

    internal CharMapper(CharEncoding source, CharEncoding target)
        : this(source, target, null)
    {
    }

    /// <summary>
    /// Takes a ready glyph-name table in place of a named source encoding, so the None and Unicode
    /// checks do not apply.
    /// </summary>
    internal CharMapper(IReadOnlyDictionary<int, string> source, CharEncoding target, IDictionary<int, string> overrides)
    {
        IReadOnlyDictionary<string, int> codeByGlyph = GetCodeByGlyph(target);
        this.codeMap = BuildMap(source, codeByGlyph, overrides);
    }

    internal override bool IsNormalizable(ReadOnlyBuffer<char> input)
    {
        return true;
    }

    internal override ReadOnlyBuffer<char> Normalize(ReadOnlyBuffer<char> input)
    {
        char[] output = new char[input.GetLength()];
        for (int index = 0; index < input.GetLength(); index++)
        {
            // MapCode's int result is cast to char, keeping only its low 16 bits; the output
            // length equals the input length.
            output[index] = (char)this.MapCode(input[index]);
        }
        return (ReadOnlyBuffer<char>)output;
    }

    private static IReadOnlyDictionary<string, int> GetCodeByGlyph(CharEncoding encoding)
    {
        if (encoding == CharEncoding.Unicode)
            return CodePointTable.CodePoints;

        throw new ArgumentException(StringTable.GetString(1246900351));
    }

    private static IReadOnlyDictionary<int, string> GetGlyphByCode(CharEncoding encoding)
    {
        Dictionary<int, string> table;
        switch (encoding)
        {
            case CharEncoding.WinAnsi:
                table = EncodingTables.GetWinAnsiMap();
                break;
            case CharEncoding.Standard:
                table = EncodingTables.GetStandardMap();
                break;
            case CharEncoding.Symbol:
                table = SymbolGlyphTable.GlyphNameByCode;
                break;
            case CharEncoding.ZapfDingbats:
                table = GlyphNameTable.GlyphNameByCode;
                break;
            case CharEncoding.MacRoman:
                table = EncodingTables.GetMacRomanMap();
                break;
            case CharEncoding.PdfDoc:
                table = EncodingTables.GetPdfDocMap();
                break;
            // None and Unicode also land here, though the first constructor deals with them
            // earlier.
            default:
                throw new ArgumentException(StringTable.GetString(1246900268));
        }
        return table;
    }
}
