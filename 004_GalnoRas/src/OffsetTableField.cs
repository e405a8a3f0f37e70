/*
 * Reads and writes a box payload made of a leading value followed by a count-prefixed list of
 * unsigned values. The constructor flag sets the width of the leading value and of each entry:
 * four bytes when true, two when false. The count is always two bytes.
 */
using System.IO;
using GalnoRas.Metadata.Common;

internal sealed class OffsetTableField : BinaryBox {
    private readonly bool isSeriesesCount2Bytes;

    #region << Properties >>

    public uint Offset4 { get; private set; }

    public IReadOnlyList<uint> Offsets { get; private set; }

    #endregion << Properties >>

    #region << Constructors >>

    internal OffsetTableField(BinaryBox source, bool isSeriesesCount2Bytes) : base(source) {
        this.isSeriesesCount2Bytes = isSeriesesCount2Bytes;
    }

    /// <summary>
    /// Builds the box in memory with the given leading value and a list holding exactly one entry,
    /// seriesess.
    /// </summary>
    internal OffsetTableField(uint position, uint seriesess, string title, bool is16Bits, HeifMetadataReader dataCache) : base(0L, 0L, title, false, dataCache) {
        this.isSeriesesCount2Bytes = is16Bits;
        Offset4 = position;
        ReadOnlyList<uint> list = new ReadOnlyList<uint>();
        list.AddItem(seriesess);
        Offsets = list;
        SetLoaded(true);
    }

    #endregion << Constructors >>

    #region << BinaryBox Members >>

    protected override void ReadPayload()
    {
        base.ReadPayload();

        Stream stream = GetStream();
        // Seeking to GetOffset() after the base read puts the stream at this box's own fields,
        // wherever the base call left it.
        stream.Seek(GetOffset(), SeekOrigin.Begin);

        Offset4 = isSeriesesCount2Bytes ? GetTextCodec().ReadUInt32(stream, 4) : GetTextCodec().ReadUInt16(stream, 2);

        ReadOnlyList<uint> list = new ReadOnlyList<uint>();
        ushort count = GetTextCodec().ReadUInt16(stream, 2);
        for (int i = 0; i < count; i++) {
            list.AddItem(isSeriesesCount2Bytes ? GetTextCodec().ReadUInt32(stream, 4) : GetTextCodec().ReadUInt16(stream, 2));
        }
        Offsets = list;
    }

    protected override void WritePayload(Stream output) {
        if (isSeriesesCount2Bytes) {
            GetTextCodec().Write(output, Offset4);
        } else {
            // In two-byte mode the casts truncate values above 65535. With three entries the
            // payload is 2 + 2 + 6 = 10 bytes, against 4 + 2 + 12 = 18 in four-byte mode.
            GetTextCodec().Write(output, (ushort)Offset4);
        }

        GetTextCodec().Write(output, (ushort)Offsets.Count);
        for (int i = 0; i < Offsets.Count; i++) {
            if (isSeriesesCount2Bytes) {
                GetTextCodec().Write(output, Offsets[i]);
            } else {
                GetTextCodec().Write(output, (ushort)Offsets[i]);
            }
        }
    }

    #endregion << BinaryBox Members >>
}
