/*
 * Maps character codes to glyph indices through a table of 256 per-byte keys, a set of subheaders
 * and one shared glyph array, then builds a glyph table from that mapping. ProcessRecord must run
 * first: it fills all three structures from the stream and leaves the glyph array indexed from
 * firstGlyphOffset. GetCharWidth returns the mapped glyph index, and CreateHandler asks it for
 * every code from 0 to 65535.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class FallbackCharMap : CodecSettings {
    private FallbackCharMap.SubHeader[] subHeaders;

    private int[] subHeaderKeys = new int[256];

    private ushort[] glyphIndexArray;

    /// <summary>
    /// Stream position of the lowest glyph range start among all subheaders; lookups subtract it to
    /// index glyphIndexArray.
    /// </summary>
    private long firstGlyphOffset;

    public FallbackCharMap(ushort segment, ushort offset, ContentWriter blocks) : base(segment, offset, blocks) {
    }

    [PortingHint(true)]
    internal override void ProcessRecord(BigEndianReader4 stream) {
        stream.bskd();
        stream.bskd();
        Hashtable distinctKeys = new Hashtable();
        for (int i = 0; i < 256; i++) {
            subHeaderKeys[i] = stream.bskd();
            distinctKeys[subHeaderKeys[i]] = null;
        }

        this.subHeaders = new SubHeader[distinctKeys.Count];
        // Starts at the last stream position so the loop below can only lower it toward the real
        // minimum start.
        firstGlyphOffset = stream.bsjz().Length - 1;
        long x1 = 0;
        for (int i = 0; i < this.subHeaders.Length; i++) {
            this.subHeaders[i] = new SubHeader();
            this.subHeaders[i].FirstCode = stream.bskd();
            this.subHeaders[i].EntryCount = stream.bskd();
            this.subHeaders[i].IdDelta = (short) stream.bskc();
            this.subHeaders[i].IdRangeOffset = stream.bskd();
            // IdRangeOffset counts from the start of its own word, two bytes back.
            this.subHeaders[i].GlyphArrayPosition = stream.bsjz().Position - 2;
            long x = this.subHeaders[i].GlyphArrayPosition + this.subHeaders[i].IdRangeOffset;
            // x is where this subheader's glyph entries begin and x2 lies one past its last
            // two-byte entry: position 100 with offset 20 gives 120, and 5 entries end at 130.
            long x2 = x + (this.subHeaders[i].EntryCount * 2);
            if (x < firstGlyphOffset) {
                firstGlyphOffset = x;
            }
            if (x2 > x1) {
                x1 = x2;
            }
        }

        // One array spans from the lowest start to the highest end, so the ranges of all
        // subheaders share it.
        glyphIndexArray = new ushort[(x1 - firstGlyphOffset) / 2];
        stream.bsjz().Seek(firstGlyphOffset, SeekOrigin.Begin);
        for (long x = 0; x < glyphIndexArray.Length; x++) {
            glyphIndexArray[x] = stream.bskd();
        }

        base.ProcessRecord(stream);
    }

    public override int GetCharWidth(char code) {
        byte[] bytes = code > 0xFF ? new byte[] { (byte) (code >> 8), (byte) code } : new byte[] { (byte) code, 0 };
        if (!IsNonStandardVersion()) {
            bytes = EncodeChar(code);
        }

        byte b0 = bytes[0];
        int num1;
        byte b;
        if (bytes.Length > 1) {
            // A key divided by 8 selects the subheader; a key of 0 means the first byte is a
            // one-byte code looked up in subheader 0.
            num1 = subHeaderKeys[(int) b0] / 8;
            if (num1 == 0) {
                b = b0;
            }
            else {
                b = bytes[1];
            }
        }
        else {
            num1 = 0;
            b = b0;
        }

        if (num1 < 0 || num1 >= subHeaders.Length) {
            return 0;
        }

        SubHeader subHeader = subHeaders[num1];
        if (subHeader.FirstCode <= b && b < subHeader.FirstCode + subHeader.EntryCount) {
            // Example: FirstCode 0x20, EntryCount 0x60 and byte 0x41 select entry 0x21 of this
            // range; a stored 3 with IdDelta 2 gives glyph 5, while a stored 0 stays 0.
            int num2 = glyphIndexArray[((subHeader.GlyphArrayPosition + (subHeader.IdRangeOffset + 0)) - firstGlyphOffset) / 2 + (b - subHeader.FirstCode)];
            if (num2 != 0) {
                num2 += subHeader.IdDelta;
                num2 %= 65536;
            }

            return num2;
        }
        else {
            return 0;
        }
    }

    internal override GlyphTable CreateHandler(EntryTable2 metrics) {
        char characterCode;
        GlyphTable wmfFont = new GlyphTable((GetOwner() as RecordTable2).HasRecords());
        for (characterCode = '\0'; characterCode <= 65535; characterCode++) {
            int oldGlyphIndex = GetCharWidth(characterCode);
            if (oldGlyphIndex > 0) {
                CodePair codePair = metrics.GetEntry(oldGlyphIndex);

                GlyphMetrics2 wmfFontCharacter = new GlyphMetrics2(characterCode, oldGlyphIndex, codePair.albf, codePair.albg);
                wmfFont.Add(wmfFontCharacter);
                if (wmfFontCharacter.OldGlyphIndex == 0)
                    wmfFont.MissingGlyph = wmfFontCharacter;
            }

            // A char never exceeds 65535, so the loop condition alone would wrap to 0 and repeat
            // forever; this break ends it after the last code.
            if (characterCode >= 65535)
                break;
        }

        return wmfFont;
    }

    private struct SubHeader {
        public ushort FirstCode;

        public ushort EntryCount;

        public short IdDelta;

        public ushort IdRangeOffset;

        public long GlyphArrayPosition;
    }
}
