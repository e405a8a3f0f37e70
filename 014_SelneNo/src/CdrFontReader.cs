/*
 * Reads a font record from a CDR chunk stream and stores it in the document's font table under its
 * 16-bit id. After the id and character-set fields it skips 14 bytes, then reads a zero-terminated
 * name: 16-bit units for version 1200 and above, single bytes below that. A character set of zero
 * is replaced by a value looked up from substrings of the font name. A later record with an id
 * already in the table replaces the earlier entry instead of throwing on a duplicate key.
 */
using SelneNo.FileFormats.Cdr.Objects;
using System;

internal sealed class CdrFontReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader context, CdrObject cdrObject, int offset)
    {
        // Objects that are not CdrFont return at once, before anything is read from the stream.
        if (!(cdrObject is CdrFont font))
        {
            return;
        }
        var id = reader.ReadInt16();
        var charSet = reader.ReadInt16();

        reader.GetStream().Seek(14, System.IO.SeekOrigin.Current);

        var fontName = string.Empty;
        if (context.Version >= 1200)
        {
            short ch;
            // Each unit is split low byte first and decoded as UTF-16LE, one character at a time;
            // a zero unit ends the name.
            while ((ch = reader.ReadInt16()) != 0)
                fontName += System.Text.Encoding.Unicode.GetString(new byte[] {(byte)ch, (byte)(ch >> 8)});
        }
        else
        {
            byte ch;
            // A zero byte ends the name.
            while ((ch = reader.ReadByteValue()) != 0)
                fontName += System.Text.Encoding.UTF8.GetString(new[] {ch});
        }

        if (charSet == 0)
            charSet = LookupCodePage(fontName);
        font.FontName = fontName;
        font.Encoding = charSet;
        if (context.CdrDocument.Fonts.ContainsKey(id))
            context.CdrDocument.Fonts[id] = font;
        else
            context.CdrDocument.Fonts.Add(id, font);
    }

    private static short LookupCodePage(string fontName)
    {
        // The first entry whose search text occurs anywhere in the name wins; with no match, one
        // last check can still give 204, else 0.
        short result = 0;
        foreach (var p in new [] { new { searchName = StringDecoder.DecodeString(312508481), codePage = (short)238 },
            new { searchName = StringDecoder.DecodeString(312508503), codePage = (short)204 },
            new { searchName = StringDecoder.DecodeString(312508519), codePage = (short)204 },
            new { searchName = StringDecoder.DecodeString(312508538), codePage = (short)204 },
            new { searchName = StringDecoder.DecodeString(312508529), codePage = (short)186 },
            new { searchName = StringDecoder.DecodeString(312508419), codePage = (short)161 },
            new { searchName = StringDecoder.DecodeString(312508436), codePage = (short)162 },
            new { searchName = StringDecoder.DecodeString(312508459), codePage = (short)162 },
            new { searchName = StringDecoder.DecodeString(312508478), codePage = (short)177 },
            new { searchName = StringDecoder.DecodeString(312508464), codePage = (short)178 },
            new { searchName = StringDecoder.DecodeString(312509378), codePage = (short)222 } })
        {
            if (fontName.IndexOf(p.searchName, StringComparison.Ordinal) >= 0)
            {
                return p.codePage;
            }
        }
        if (fontName.IndexOf(StringDecoder.DecodeString(312509398), StringComparison.Ordinal) >= 0)
            result = 204;
        return result;
    }
}
