/*
 * Reads and writes a table of glyph offsets. ReadBody reads one more offset than the glyph count
 * reported by the source, in a 16-bit or 32-bit form chosen by the source's index format.
 * SerializeAndChecksum writes the offsets back in the same form before padding.
 */
using System;
using System.Collections.Generic;

using SelneNo;

internal class GlyphLocationTable : ResourceSerializer {
    private OffsetsList offsets;
    public static string GetTableTag() {
        return StringDecoder.DecodeString(312653242);
    }
    public virtual OffsetsList GetOffsets() {
        Load();
        return offsets;
    }
    internal override void WriteBody(BinaryStreamReader reader) {
        base.WriteBody(reader);
    }
    internal override void ReadBody(BinaryStreamReader reader) {
        base.ReadBody(reader);
        // A new table gets an offsets list with no entries instead of reading.
        if (!IsNew()) {
            reader.Seek(GetByteCount());
            int glyphCount = GetSource().bpbl().ckra();
            int indexFormat = GetSource().bpbh().aigg();
            // Holds glyph count plus one entries.
            offsets = new OffsetsList(glyphCount + 1);
            // Format 0 stores offsets halved in 16 bits, so each one is doubled on read (256
            // becomes 512); any other format reads 32-bit values unchanged.
            if (indexFormat == 0) {
                for (int i = 0; i < glyphCount + 1; i++) {
                    offsets.Add(reader.ReadUInt16() * 2u);
                }
            } else {
                for (int i = 0; i < glyphCount + 1; i++) {
                    offsets.Add(reader.ReadUInt32());
                }
            }
        } else {
            offsets = new OffsetsList(1);
        }
    }
    internal override void SerializeAndChecksum(out byte[] data, out uint checksum, out uint length) {
        if (!IsNew()) {
            base.SerializeAndChecksum(out data, out checksum, out length);
        }
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, true);
        try {
            for (int i = 0; i < GetOffsets().Count; i++) {
                // Writing reverses the read. Format 0 halves each offset into 16 bits (512 is
                // written as 256), and any other format writes it unchanged, as it was read.
                if (GetSource().bpbh().aigg() == 0) {
                    writer.WriteInt16((short)(GetOffsets()[i] / 2u));
                } else {
                    writer.WriteInt32((int)GetOffsets()[i]);
                }
            }
            PadAndFinish(writer, stream, out data, out checksum, out length);
        } finally {
            ((System.IDisposable)writer).Dispose();
        }
    }
    /// <summary>
    /// Wraps a list of unsigned offsets; any caller can read entries, while only this assembly can
    /// add or replace them.
    /// </summary>
    public class OffsetsList {
        private System.Collections.Generic.List<uint> offsetsList;
        internal OffsetsList(int numGlyphs) {
            offsetsList = new System.Collections.Generic.List<uint>(numGlyphs);
        }
        public int Count {
            get {
                return offsetsList.Count;
            }
        }
        public uint this[int index] {
            get {
                return offsetsList[index];
            }
            internal set {
                offsetsList[index] = value;
            }
        }
        internal void Add(uint offset) {
            offsetsList.Add(offset);
        }
        /// <summary>
        /// Converts with a plain cast, so in an unchecked context -1 becomes 4294967295.
        /// </summary>
        internal void Add(int offset) {
            offsetsList.Add((uint)offset);
        }
        internal System.Collections.Generic.List<uint> GetOffsetsList() {
            return offsetsList;
        }
    }
}
