/*
 * Builds a binary archive from a font and writes it to an output stream through five entry points
 * that differ in which named entries they add and how. Each opens a stream from the font, wraps it
 * in an ArchiveBuilder and drives a chain of private Pack steps that all return the same writer,
 * so the order of calls in a chain is the order entries reach the archive. The first step, Pack(),
 * runs before any entry is added because it prepares the builder and sets the archive length.
 * Entries are either rebuilt from builder tables or copied by name, and the archive is then loaded
 * into the output.
 */
using System.IO;

internal sealed class ArchiveWriter
{
    /// <summary>
    /// Built from the stream each public method opens and disposes, so a writer is used only inside
    /// that using block.
    /// </summary>
    private readonly ArchiveBuilder builder;
    private readonly IBinaryArchive archive;

    private ArchiveWriter(ArchiveBuilder builder, IBinaryArchive archive)
    {
        this.builder = builder;
        this.archive = archive;
    }

    public static void WriteFullPackage(FontMatch font, IndexedList2<int> indexMap, IndexedList2<int> glyphs, Stream output, IBinaryArchive archive, bool includeTable)
    {
        using (Stream stream = font.addf().aklb())
        {
            new ArchiveWriter(ArchiveBuilder.bxdu(stream, font.addg()), archive).Pack().Pack(indexMap, glyphs, archive).Pack(includeTable).PackTrailing();
            archive.Load(output);
        }
    }

    public static void WriteCompactPackage(FontMatch font, IndexedList2<int> glyphs, Stream output, IBinaryArchive archive, bool includeTable)
    {
        using (Stream stream = font.addg().bchs().aklb())
        {
            // Unlike the other entry points, the stream comes from font.addg().bchs() instead of
            // font.addf(), and the glyph tables are rebuilt without an index map.
            new ArchiveWriter(ArchiveBuilder.bxdu(stream, font.addg()), archive).Pack().Pack(glyphs).Pack(includeTable).PackTrailing();
            archive.Load(output);
        }
    }

    public static void WriteStandardPackage(FontMatch font, IndexedList2<int> indexMap, IndexedList2<int> glyphs, Stream output)
    {
        using (Stream stream = font.addf().aklb())
        {
            ArchiveBuilder builder = ArchiveBuilder.bxdu(stream, font.addg());
            // The builder is prepared with bxdu() before bxem() is handed to the esq archive;
            // Pack() on the next line calls bxdu() a second time.
            builder.bxdu();
            ys[] entries = oai.dbyw(indexMap);
            esq archive = new esq(font, builder.bxem(), entries);
            new ArchiveWriter(builder, (IBinaryArchive)archive).Pack().Pack(indexMap, glyphs, (IBinaryArchive)archive).Pack(false).PackTrailing();
            archive.Load(output);
        }
    }

    public static void WriteConditionalPackage(FontMatch font, IndexedList2<int> glyphs, Stream output, bool writeDirect, IBinaryArchive archive)
    {
        using (Stream stream = font.addf().aklb())
        {
            ArchiveWriter writer = new ArchiveWriter(ArchiveBuilder.bxdu(stream, font.addg()), archive);
            writer.Pack();
            rol subset = writer.CreateSubset(glyphs);
            // With writeDirect the subset writes itself straight to output and the archive is
            // neither filled nor loaded; otherwise its bytes become the first archive entry,
            // followed by the usual copied entries.
            if (writeDirect)
            {
                subset.dsxx(output);
            }
            else
            {
                writer.Pack(subset).Pack(false).PackTrailing();
                archive.Load(output);
            }
        }
    }

    public static void WriteMinimalPackage(FontMatch font, Stream output, IBinaryArchive archive)
    {
        using (Stream stream = font.addf().aklb())
        {
            new ArchiveWriter(ArchiveBuilder.bxdu(stream, font.addg()), archive).Pack().PackAll().Pack(false).PackTrailing();
            archive.Load(output);
        }
    }

    private ArchiveWriter Pack()
    {
        this.builder.bxdu();
        // The archive length comes from a value the builder exposes after bxdu(), and is set
        // before any entry is added.
        this.archive.SetLength(this.builder.bxew().avaq().ckwu());
        return this;
    }

    private ArchiveWriter Pack(IndexedList2<int> indexMap, IndexedList2<int> glyphs, IBinaryArchive target)
    {
        trs table = this.builder.bxdy();
        // The count is cast to ushort in the default unchecked context, so a value above 65535
        // wraps (65536 becomes 0) before it is stored in both header.exwf and limits.dmoo.
        ushort count = (ushort)table.egwi(glyphs);
        FontTableHeader header = this.builder.bxei();
        header.exwf = count;
        FontLimits limits = this.builder.bxeh();
        limits.dmoo = count;
        TableFormat format = this.builder.bxel();
        format.SetIndexMap(indexMap);
        CodeTable3 codeTable = this.builder.bxem();
        codeTable.ResetAndParse(glyphs);
        // Entries go to target, not this.archive; every shown caller passes the same archive the
        // writer holds.
        target.AddEntry(StringTable2.Lookup(-2076911042), table.egwh().ToArray());
        target.AddEntry(StringTable2.Lookup(-2076911061), table.egwi().ToArray());
        target.AddEntry(StringTable2.Lookup(-2076910622), table.egwj().ToArray());
        target.AddEntry(StringTable2.Lookup(-2076910600), header.ToBytes());
        target.AddEntry(StringTable2.Lookup(-2076910603), limits.ToBytes());
        target.AddEntry(StringTable2.Lookup(-2076914707), format.ToBytes());
        target.AddEntry(StringTable2.Lookup(-2076911785), codeTable.ToBytes());
        return this;
    }

    private ArchiveWriter Pack(IndexedList2<int> glyphs)
    {
        trs table = this.builder.bxdy();
        // This method fills the table with awjm(glyphs), whereas PackAll calls awjl() with no
        // glyph list; apart from that, the two add the same entries in the same order.
        table.awjm(glyphs);
        this.archive.AddEntry(StringTable2.Lookup(-2076911042), table.egwh().ToArray());
        this.archive.AddEntry(StringTable2.Lookup(-2076911061), table.egwi().ToArray());
        // The third table is optional: when egwj() is null, the entry of that name is copied from
        // the builder instead.
        if (table.egwj() != null)
            this.archive.AddEntry(StringTable2.Lookup(-2076910622), table.egwj().ToArray());
        else
            this.Pack(StringTable2.Lookup(-2076910622));
        this.Pack(StringTable2.Lookup(-2076910603));
        this.Pack(StringTable2.Lookup(-2076910600));
        this.Pack(StringTable2.Lookup(-2076914707));
        this.Pack(StringTable2.Lookup(-2076911785));
        return this;
    }

    private ArchiveWriter PackAll()
    {
        trs table = this.builder.bxdy();
        table.awjl();
        this.archive.AddEntry(StringTable2.Lookup(-2076911042), table.egwh().ToArray());
        this.archive.AddEntry(StringTable2.Lookup(-2076911061), table.egwi().ToArray());
        if (table.egwj() != null)
            this.archive.AddEntry(StringTable2.Lookup(-2076910622), table.egwj().ToArray());
        else
            this.Pack(StringTable2.Lookup(-2076910622));
        this.Pack(StringTable2.Lookup(-2076910603));
        this.Pack(StringTable2.Lookup(-2076910600));
        this.Pack(StringTable2.Lookup(-2076914707));
        this.Pack(StringTable2.Lookup(-2076911785));
        return this;
    }

    private ArchiveWriter Pack(bool includeTable)
    {
        this.Pack(StringTable2.Lookup(-2076910653));
        this.Pack(StringTable2.Lookup(-2076914704));
        if (includeTable)
        {
            // With includeTable the extra table is rebuilt by caht() and serialized; otherwise the
            // builder's existing entry of that name is copied.
            imf extraTable = this.builder.bxek();
            extraTable.caht();
            this.archive.AddEntry(StringTable2.Lookup(-2076911824), extraTable.ToBytes());
        }
        else
        {
            this.Pack(StringTable2.Lookup(-2076911824));
        }
        return this;
    }

    private ArchiveWriter PackTrailing()
    {
        this.Pack(StringTable2.Lookup(-2076914304));
        this.Pack(StringTable2.Lookup(-2076914243));
        this.Pack(StringTable2.Lookup(-2076911103));
        return this;
    }

    private rol CreateSubset(IndexedList2<int> glyphs)
    {
        rol subset = this.builder.bxer();
        subset.bsbc(glyphs);
        return subset;
    }

    private ArchiveWriter Pack(rol subset)
    {
        this.archive.AddEntry(StringTable2.Lookup(-2076914693), subset.dsxx());
        this.Pack(StringTable2.Lookup(-2076910622));
        this.Pack(StringTable2.Lookup(-2076910603));
        this.Pack(StringTable2.Lookup(-2076910600));
        this.Pack(StringTable2.Lookup(-2076914707));
        this.Pack(StringTable2.Lookup(-2076911785));
        return this;
    }

    private void Pack(string name)
    {
        // A null result means the builder has no data under this name, and nothing is added, so
        // the entry is left out of the archive entirely.
        byte[] data = this.builder.bxdv(name);
        if (data == null)
            return;
        this.archive.AddEntry(name, data);
    }
}
