/*
 * Reads the index tables of a CMX file and follows their offsets to parse the objects they point
 * to. The constructor maps UInt16 section ids to table readers, and InvokeAtOffset seeks to a
 * section's offset and runs the mapped reader. The index readers below each check a four-byte tag,
 * skip four bytes, read a UInt16 entry count and clamp it, then walk one-based entries, most of
 * them filling tables on state's cache. When an entry points elsewhere, the reader saves the
 * stream position, seeks, reads through the readObject callback or pageReader, and seeks back, so
 * the next entry is read where the table left off.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
/// <summary>
/// <para>&#1063;&#1072;&#1089;&#1090;&#1085;&#1099;&#1081; &#1082;&#1083;&#1072;&#1089;&#1089; &#1086;&#1073;&#1088;&#1072;&#1073;&#1086;&#1090;&#1082;&#1080; &#1082;&#1086;&#1085;&#1090;&#1077;&#1081;&#1085;&#1077;&#1088;&#1086;&#1074; &#1086;&#1073;&#1098;&#1077;&#1082;&#1090;&#1086;&#1074; &#1080; &#1074;&#1089;&#1077;&#1093; &#1089;&#1086;&#1073;&#1080;&#1088;&#1077;&#1084;&#1099;&#1093; &#1074; &#1085;&#1077;&#1084; &#1086;&#1073;&#1098;&#1077;&#1082;&#1090;&#1086;&#1074;.</para>
/// </summary>
internal sealed partial class CmxPageParser : CmxRecordReader
{
    private readonly MetafileRecordReader metafileReader;
    private readonly CmxColorReader colorReader;
    private readonly IntListReader intListReader;
    private readonly TableRecordReader tableReader;
    private readonly ByteRecordSerializer byteSerializer;
    private readonly HeaderReader3 headerReader;
    private readonly CmxPageReader2 pageReader;
    private readonly CmxArrowSpecReader arrowReader;
    /// <summary>
    /// Parses the object at the stream's current position; the tile and embedded-file readers call
    /// it after seeking to an entry's offset.
    /// </summary>
    private readonly Action<StreamFilterState> readObject;

    private Dictionary<ushort, uint> sectionOffsets = new Dictionary<ushort, uint>();
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each section id can be registered only once per
    /// instance.
    /// </summary>
    private Dictionary<ushort, Action<StreamFilterState>> sectionReaders = new Dictionary<ushort, Action<StreamFilterState>>();

    public CmxPageParser(Action<StreamFilterState> readObject, SelneNo.FileFormats.Cmx.ObjectModel.CmxPage page)
    {
        metafileReader = new MetafileRecordReader();
        colorReader = new CmxColorReader();
        intListReader = new IntListReader();
        tableReader = new TableRecordReader();
        byteSerializer = new ByteRecordSerializer();
        headerReader = new HeaderReader3();
        pageReader = new CmxPageReader2(page);
        arrowReader = new CmxArrowSpecReader();
        this.readObject = readObject;

        // A null page registers all eleven index readers below. A non-null page registers only the
        // page index reader.
        if (page == null)
        {
            sectionReaders.Add((ushort)17, ReadPairTable);
            sectionReaders.Add((ushort)7, ReadSection7);
            sectionReaders.Add((ushort)21, ReadSection21);
            sectionReaders.Add((ushort)20, ReadSection20);
            sectionReaders.Add((ushort)19, ReadSection19);
            sectionReaders.Add((ushort)16, ReadSection16);
            sectionReaders.Add((ushort)15, ReadSection15);
            sectionReaders.Add((ushort)5, ReadTileIndex);
            sectionReaders.Add((ushort)6, ReadSection6);
            sectionReaders.Add((ushort)8, ReadEmbeddedFileIndex);
            sectionReaders.Add((ushort)4, ReadProcedureIndex);
        }

        sectionReaders.Add((ushort)2, ReadPageIndex);
    }

    /// <summary>
    /// Seeks to the absolute offset stored for key, then runs reader. If key has no offset, nothing
    /// happens. The stream is left wherever reader stops.
    /// </summary>
    private void InvokeAtOffset(StreamFilterState state, ushort key, Dictionary<ushort, uint> offsets, Action<StreamFilterState> reader)
    {
        if (offsets.ContainsKey(key))
        {
            state.GetStream().Seek((long)offsets[key], SeekOrigin.Begin);

            reader(state);
        }
    }

    private void ReadPairTable(StreamFilterState state)
    {
        // On a tag mismatch the table is skipped and nothing more is read.
        if (!ExpectUInt32(state, 1635020658u))
        {
            return;
        }

        state.GetStream().Seek(4L, SeekOrigin.Current);

        ushort count = state.GetReader().ReadUInt16();
        // 4 is the byte size of one entry, which is two UInt16 values.
        ClampCount(state, ref count, 4);
        state.GetCache().brxz(new jbw<UShortPair>(count));

        // Slots are one-based: with count 3, slots 1, 2 and 3 are filled.
        for (ushort i = 1; i <= count; i++)
        {
            UShortPair item = new UShortPair();
            item.SetFirst(state.GetReader().ReadUInt16());
            item.SetSecond(state.GetReader().ReadUInt16());

            state.GetCache().brxy()[i] = item;
        }
    }

    private void ReadTileIndex(StreamFilterState state)
    {
        if (!ExpectUInt32(state, 1819572329u))
        {
            return;
        }

        state.GetStream().Seek(4, SeekOrigin.Current);

        ushort count = state.GetReader().ReadUInt16();

        long recordSize = 0L;
        // In Mac mode one record size is read for the whole table, before kind. Otherwise
        // recordSize stays 0 and no padding is skipped.
        if (state.GetReader().awtt() == ColorModelType.Mac)
        {
            recordSize = (long)((ulong)state.GetReader().ReadUInt16());

            // The record size includes its own size field, so it should not be less than 4.
            if (recordSize < 4)
            {
                return;
            }
        }

        // Kind is read once and applies to every entry. Kinds other than 5 and 6 read no bytes per
        // entry.
        ushort kind = state.GetReader().ReadUInt16();
        // Each entry takes 4 bytes in both modes, because the Mac size field is read only once
        // above.
        ClampCountByMode(state, ref count, 4, 4);
        state.GetCache().bryf(new jbw<List<CmxRasterImage>>(count));

        for (ushort index = 1; index <= count; index = (ushort)(index + 1))
        {
            switch (kind)
            {
                case 5:
                    {
                        state.GetCache().bryj(new List<CmxRasterImage>());
                        state.GetCache().brye()[index] = state.GetCache().bryi();

                        long offset = (long)((ulong)state.GetReader().ReadUInt32());

                        // Saving cmx stream position
                        long position = state.GetStream().Position;
                        state.GetStream().Seek(offset, SeekOrigin.Begin);

                        this.readObject(state);

                        // Restoring cmx stream position
                        state.GetStream().Seek(position, SeekOrigin.Begin);
                        break;
                    }
                case 6:
                    throw new NotSupportedException(StringTable.GetString(1522913140));
            }

            if (recordSize > 0L)
            {
                // Skips the rest of a Mac record: with record size 10, a kind-5 entry reads a
                // 4-byte offset, then 6 bytes are skipped.
                state.GetStream().Seek(recordSize - 4L, SeekOrigin.Current);
            }
        }
    }

    private void ReadEmbeddedFileIndex(StreamFilterState state)
    {
        if (!ExpectUInt32(state, 1717925993u))
        {
            return;
        }

        state.GetStream().Seek(4L, SeekOrigin.Current);

        ushort count = state.GetReader().ReadUInt16();

        // 6 is the offset plus kind; 8 adds the two-byte Mac size field.
        ClampCountByMode(state, ref count, 6, 8);
        state.GetCache().bryd(new jbw<List<CmxRasterImage>>(count));

        for (ushort index = 1; index <= count; index = (ushort)(index + 1))
        {
            // A fresh list is set on the cache first, and that current list is stored at this
            // one-based slot.
            state.GetCache().bryj(new List<CmxRasterImage>());
            state.GetCache().bryc()[index] = state.GetCache().bryi();

            int recordSize = 0;
            if (state.GetReader().awtt() == ColorModelType.Mac)
            {
                recordSize = state.GetReader().ReadUInt16();

                // The record size includes its own size field, so it should not be less than 6.
                if (recordSize < 6)
                {
                    // Returning here leaves the remaining entries unread.
                    return;
                }
            }

            long offset = (long)((ulong)state.GetReader().ReadUInt32());
            ushort kind = state.GetReader().ReadUInt16();

            // Saving cmx stream position
            long position = state.GetStream().Position;
            // Only kind 17 entries are followed; for other kinds the offset is read and ignored.
            if (kind == 17)
            {
                state.GetStream().Seek(offset, SeekOrigin.Begin);
                this.readObject(state);

                // Restoring cmx stream position
                state.GetStream().Seek(position, SeekOrigin.Begin);
            }

            if (recordSize != 0)
            {
                // With record size 10, 4 extra bytes are skipped after the 6 already read.
                state.GetStream().Seek(recordSize - 6, SeekOrigin.Current);
            }
        }
    }

    private void ReadProcedureIndex(StreamFilterState state)
    {
        if (!ExpectUInt32(state, 1668315241u))
        {
            return;
        }

        var isPc = state.GetReader().awtt() == ColorModelType.Pc;

        state.GetStream().Seek(4, SeekOrigin.Current);

        var count = state.GetReader().ReadUInt16();
        ClampCount(state, ref count, 8);

        state.GetCache().bryh(new jbw<CmxProcedure>(count));

        for (ushort i = 1; i <= count; i = (ushort)(i + 1))
        {
            // Entries take 8 bytes on PC and 10 bytes otherwise, and the offset is their last four
            // bytes.
            state.GetStream().Seek(isPc ? 4 : 6, SeekOrigin.Current);

            var offset = state.GetReader().ReadUInt32();
            var position = state.GetStream().Position;

            // An offset past the stream's end stops the whole loop, so later slots stay unset.
            if (offset > state.GetStream().Length)
            {
                state.GetStream().Seek(position, SeekOrigin.Begin);

                return;
            }

            state.GetStream().Seek(offset, SeekOrigin.Begin);
            pageReader.ReadDocumentSection(state);

            // Stores the procedure that the context holds after ReadDocumentSection has run.
            state.GetCache().bryg()[i] = state.GetContext().bztp();
            state.GetStream().Seek(position, SeekOrigin.Begin);
        }
    }

    private void ReadPageIndex(StreamFilterState state)
    {
        if (!ExpectUInt32(state, 1735424105u))
        {
            return;
        }

        state.GetStream().Seek(4L, SeekOrigin.Current);

        ushort count = state.GetReader().ReadUInt16();
        // The two sizes are the 16 bytes read per entry, plus 2 for the Mac size field.
        ClampCountByMode(state, ref count, 16, 18);

        for (ushort index = 1; index <= count; index = (ushort)(index + 1))
        {
            int recordSize = 0;
            if (state.GetReader().awtt() == ColorModelType.Mac)
            {
                recordSize = state.GetReader().ReadUInt16();

                // The record size includes its own size field, so it should not be less than 16.
                if (recordSize < 16)
                {
                    return;
                }
            }

            uint offset = state.GetReader().ReadUInt32();
            // Together with the 4-byte offset, this makes 16 bytes per entry.
            state.GetStream().Seek(12L, SeekOrigin.Current);

            // An offset of uint.MaxValue marks an entry with no page section to follow.
            if (offset != uint.MaxValue)
            {
                long position = state.GetStream().Position;

                state.GetStream().Seek((long)((ulong)offset), SeekOrigin.Begin);
                pageReader.ReadPageSection(state);

                state.GetStream().Seek(position, SeekOrigin.Begin);
            }

            if (recordSize != 0)
            {
                // With record size 20, 4 bytes beyond the 16 already read are skipped.
                state.GetStream().Seek(recordSize - 16, SeekOrigin.Current);
            }
        }
    }
}
