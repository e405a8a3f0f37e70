/// <summary>
/// Holds a big-endian record whose layout is chosen by its leading 32-bit version. Version 20480
/// has only the version and a 16-bit flags field, version 65536 adds thirteen 16-bit words, and any
/// other version throws NotSupportedException. Write emits the same layout back, and ToMemoryStream
/// wraps Write to put the bytes in a new stream. Only the flags can change after construction.
/// </summary>
internal sealed class VersionedRecord {
    internal readonly uint Version;

    /// <summary>
    /// The one mutable field, read and changed through GetFlags and SetFlags and written out by
    /// Write.
    /// </summary>
    private ushort flags;

    internal readonly ushort Word1;

    internal readonly ushort Word2;

    internal readonly ushort Word3;

    internal readonly ushort Word4;

    internal readonly ushort Word5;

    internal readonly ushort Word6;

    internal readonly ushort Word7;

    internal readonly ushort Word8;

    internal readonly ushort Word9;

    internal readonly ushort Word10;

    internal readonly ushort Word11;

    internal readonly ushort Word12;

    internal readonly ushort Word13;

    internal VersionedRecord(BigEndianReader reader) {
        Version = reader.ReadUInt32();
        flags = reader.ReadUInt16();
        // The short layout ends after the flags: all words stay zero and the reader is left just
        // past 6 bytes.
        if (Version == 20480u)
             {
            Word1 = 0;
            Word2 = 0;
            Word3 = 0;
            Word4 = 0;
            Word5 = 0;
            Word6 = 0;
            Word7 = 0;
            Word8 = 0;
            Word9 = 0;
            Word10 = 0;
            Word11 = 0;
            Word12 = 0;
            Word13 = 0;
            return ;
        }
        // The check comes after the flags are read, so an unsupported record still consumes 6
        // bytes before the throw.
        if (Version != 65536u)
             {
            throw new System.NotSupportedException(StringPool.Lookup(-187840393));
        }
        // The read order fixes the long layout at 4 + 2 + 13 times 2 = 32 bytes.
        Word1 = reader.ReadUInt16();
        Word2 = reader.ReadUInt16();
        Word3 = reader.ReadUInt16();
        Word4 = reader.ReadUInt16();
        Word5 = reader.ReadUInt16();
        Word6 = reader.ReadUInt16();
        Word7 = reader.ReadUInt16();
        Word8 = reader.ReadUInt16();
        Word9 = reader.ReadUInt16();
        Word10 = reader.ReadUInt16();
        Word11 = reader.ReadUInt16();
        Word12 = reader.ReadUInt16();
        Word13 = reader.ReadUInt16();
    }

    internal ushort GetFlags() {
        return flags;
    }

    internal void SetFlags(ushort value) {
        flags = value;
    }

    internal void Write(BigEndianWriter writer) {
        writer.Write(Version);
        writer.Write(flags);
        // Mirrors the constructor, so the short form writes 6 bytes and its zeroed words are not
        // emitted.
        if (Version == 20480u) {
            return ;
        }
        writer.Write(Word1);
        writer.Write(Word2);
        writer.Write(Word3);
        writer.Write(Word4);
        writer.Write(Word5);
        writer.Write(Word6);
        writer.Write(Word7);
        writer.Write(Word8);
        writer.Write(Word9);
        writer.Write(Word10);
        writer.Write(Word11);
        writer.Write(Word12);
        writer.Write(Word13);
    }

    /// <summary>
    /// The stream is returned as written, without being rewound here.
    /// </summary>
    internal System.IO.MemoryStream ToMemoryStream() {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        BigEndianWriter writer = new BigEndianWriter(stream);
        Write(writer);
        writer.Flush();
        return stream;
    }
}
