/*
 * Reads fonts from an sfnt stream that holds either a single font or a ttcf collection.
 * HasHeadTable and ReadFonts both rewind to offset 0, read the 4-byte tag and take the font
 * offsets from it, then read each font's offset table and table directory sequentially from the
 * shared TrueTypeReader. ReadFont turns a directory into an OpenTypeFont by feeding each
 * recognised table to a FontTableBuilder, which holds the current font as shared state.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Font;
using GalnoRas.Metadata.Formats;
using System.Collections.Generic;

internal sealed class OpenTypeCollectionReader
{
    /// <summary>
    /// One reader serves every call, so each public method sets its position explicitly before
    /// reading.
    /// </summary>
    private readonly TrueTypeReader reader;

    public delegate void TableLoadCallback(OpenTypeFont font, SizedRecordCodec codec);

    public OpenTypeCollectionReader(Stream stream)
    {
        this.reader = new TrueTypeReader(stream);
    }

    public bool HasHeadTable()
    {
        this.reader.SetPosition(0L);
        uint version = this.reader.ReadUInt32();
        uint storedOffset;
        if (version == 0x00010000u || version == 0x4F54544Fu // OTTO
            || version == 0x74727565u) // true
        {
            storedOffset = 0;
        }
        else if (version == 0x74746366u) // ttcf
        {
            TableRecord collection = new TableRecord();
            collection.ReadFrom(reader);
            // For a collection only the first font's offset is inspected, so later fonts are not
            // searched for a head table.
            storedOffset = collection.Entries2[0];
        }
        else
        {
            // Unrecognised tags yield false here, whereas ReadFonts throws for the same input.
            return false;
        }

        this.reader.SetPosition(storedOffset);
        var fontHeader = ReadOffsetTable();
        // Stops at the first directory entry labelled head; a font without one reads its whole
        // directory and returns false.
        for (int t = 0; t < fontHeader.NumTables; t++)
        {
            var table = ReadTableRecord();
            if (table.Label == "head")
            {
                return true;
            }
        }

        return false;
    }

    public OpenTypeFont[] ReadFonts(FontTableBuilder context)
    {
        this.reader.SetPosition(0L);
        uint version = this.reader.ReadUInt32();
        uint[] offsets;
        OpenTypeSignatureTable meta = null;
        if (version == 0x00010000u || version == 0x4F54544Fu // OTTO
            || version == 0x74727565u) // true
        {
        offsets = new uint[] { 0 };
        }
        else if (version == 0x74746366u) // ttcf
        {
            TableRecord collection = new TableRecord();
            collection.ReadFrom(reader);
            offsets = collection.Entries2;
            // Payload2 from the collection header is kept aside and loaded only after every font
            // is read.
            meta = collection.Payload2;
        }
        else
        {
            throw new InvalidFormatException("Invalid file header");
        }

        OpenTypeFont[] fonts = new OpenTypeFont[offsets.Length];
        for (int f = 0; f < offsets.Length; f++)
        {
            fonts[f] = this.ReadFont(offsets[f], context);
        }

        if (meta != null)
        {
            // ReadFont leaves the builder pointing at the last font read, so the first font is
            // selected again before the collection-level table is loaded into it.
            context.SetFont(fonts[0]);
            context.LoadTable(meta);
        }

        return fonts;
    }

    private OpenTypeFont ReadFont(uint offset, FontTableBuilder context)
    {
        this.reader.SetPosition(offset);
        var header = ReadOffsetTable();
        // Each member font must carry one of the three accepted versions, so a nested ttcf tag or
        // any other value throws InvalidFormatException.
        if (header.Version != OpenTypeVersion.TrueType &&
            header.Version != OpenTypeVersion.Cff &&
            header.Version != OpenTypeVersion.TrueTypeOsX)
        {
            throw new InvalidFormatException();
        }

        OpenTypeFont font = new OpenTypeFont();
        font.SetSfntVersion(header.Version);

        var supportedTables = new List<KeyValuePair<IRecordHeader, SizedRecordCodec>>();
        // The whole directory is read before any table is processed, because ReadTableRecord reads
        // from the current position, which must stay inside the directory; tables for which
        // FontTableFactory returns no codec are skipped.
        for (int t = 0; t < header.NumTables; t++)
        {
            var table = ReadTableRecord();
            var contentReader = FontTableFactory.CreateTable(table.Label);
            if (contentReader != null)
            {
                supportedTables.Add(new KeyValuePair<IRecordHeader, SizedRecordCodec>(table, contentReader));
            }
        }

        context.SetFont(font);

        foreach (var tableEntry in supportedTables)
        {
            // Each codec receives its directory record and the shared reader, then the builder
            // loads it into the current font; ApplyNameRecords runs once, after every table is
            // loaded.
            tableEntry.Value.WriteRecord(tableEntry.Key, reader);
            context.LoadTable(tableEntry.Value);
        }

        context.ApplyNameRecords();

        return font;
    }

    /// <summary>
    /// Reads the 12-byte offset table: a 4-byte version followed by four 2-byte fields.
    /// </summary>
    private OffsetTable ReadOffsetTable()
    {
        return new OffsetTable
        {
            Version = (OpenTypeVersion)reader.ReadUInt32(),
            NumTables = reader.ReadUInt16(),
            SearchRange = reader.ReadUInt16(),
            EntrySelector = this.reader.ReadUInt16(),
            RangeShift = this.reader.ReadUInt16(),
        };
    }

    private IRecordHeader ReadTableRecord()
    {
        return new IRecordHeader
        {
            Label = reader.ReadTag(),
            Major = reader.ReadUInt32(),
            Minor = this.reader.ReadUInt32(),
            Build = this.reader.ReadUInt32(),
        };
    }

    private sealed class OffsetTable
    {
        private OpenTypeVersion version;
        private ushort numTables;
        private ushort searchRange;
        private ushort entrySelector;
        private ushort rangeShift;

        public OpenTypeVersion Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public ushort NumTables
        {
            get { return this.numTables; }
            set { this.numTables = value; }
        }

        public ushort SearchRange
        {
            get { return this.searchRange; }
            set { this.searchRange = value; }
        }

        public ushort EntrySelector
        {
            get { return this.entrySelector; }
            set { this.entrySelector = value; }
        }

        public ushort RangeShift
        {
            get { return this.rangeShift; }
            set { this.rangeShift = value; }
        }
    }
}
