/*
 * Writes one workbook part by loading a node tree into an ArchiveBuilder, filling it from the
 * workbook's palette state and streaming it to a MarkupWriter. Write chooses the source in this
 * order: bytes stored in the palette state, then the matching entry of the source package when
 * CanReuseSource allows, then bytes from ResourceLoader. UpdateDocument then edits the tree
 * through WriteEntries and WriteSeries, which create every node with the archive's factory
 * methods. The archive field is assigned only in Write, so the helpers work only when called from
 * it.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;

internal sealed class DocumentPartWriter : WriterBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private BuildContext context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveBuilder archive;

    internal DocumentPartWriter(BuildContext buildContext)
    {
        context = buildContext;
        workbook = buildContext.bbar;
    }

    internal DocumentPartWriter(Workbook book)
    {
        workbook = book;
    }
    internal override void Write(MarkupWriter writer)
    {
        // When zne() reports true, nothing reaches the writer, not even the thk calls that bracket
        // the output.
        if (workbook.CancellationChecker.zne())
        {
            return;
        }
        // Bytes stored in aekg take priority over every other source.
        byte[] data = workbook.GetPaletteState().aekg;
        if (data == null)
        {
            // Reuse needs a context with bbbh. The stream for the entry found through aqef is
            // closed in finally, even if parsing throws.
            if (CanReuseSource() && context != null && context.bbbh != null)
            {
                PackageEntry entry = context.bbbh.bypw(workbook.ExternalLinks.aqef);
                Stream stream = context.bbbh.bypn(entry);
                try
                {
                    archive = NodeLookup.ParseStreamDefault(stream);
                }
                finally
                {
                    stream.Close();
                }
            }
            else
            {
                // This is the fallback when there are no stored bytes and reuse is not possible.
                byte[] buffer = ResourceLoader.byrb();
                archive = NodeLookup.ParseStreamDefault(new MemoryStream(buffer));
            }
        }
        else
        {
            MemoryStream memoryStream = new MemoryStream(data);
            try
            {
                archive = NodeLookup.ParseStreamDefault(memoryStream);
            }
            finally
            {
                memoryStream.Dispose();
            }
        }
        // The tree is edited before any output, and thk(true) and thk() enclose the archive's own
        // output.
        UpdateDocument();
        writer.thk(true);
        archive.WriteTo(writer);
        writer.thk();
    }

    private bool CanReuseSource()
    {
        // Reuse is refused when there are no external links, when aqee is false, or when the
        // palette state's aeke is set.
        if (workbook.ExternalLinks == null || !workbook.ExternalLinks.aqee || workbook.GetPaletteState().aeke)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Concatenates fifteen pooled strings in a fixed order, with one id appended twice. The 8000
    /// capacity is only an initial size.
    /// </summary>
    internal static string BuildDefaultContent()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(8000);
        stringBuilder.Append(StringPool.Lookup(-187978954));
        stringBuilder.Append(StringPool.Lookup(-187978761));
        stringBuilder.Append(StringPool.Lookup(-187978861));
        stringBuilder.Append(StringPool.Lookup(-187978470));
        stringBuilder.Append(StringPool.Lookup(-187978672));
        stringBuilder.Append(StringPool.Lookup(-187978741));
        stringBuilder.Append(StringPool.Lookup(-187978172));
        stringBuilder.Append(StringPool.Lookup(-187978470));
        stringBuilder.Append(StringPool.Lookup(-187978091));
        stringBuilder.Append(StringPool.Lookup(-187981412));
        stringBuilder.Append(StringPool.Lookup(-187980920));
        stringBuilder.Append(StringPool.Lookup(-187980319));
        stringBuilder.Append(StringPool.Lookup(-187979984));
        stringBuilder.Append(StringPool.Lookup(-187980127));
        stringBuilder.Append(StringPool.Lookup(-187975254));
        return stringBuilder.ToString();
    }

    private void UpdateDocument()
    {
        if (context != null)
        {
            // The header's bwul names one of its entries. When that entry exists, its value is
            // replaced with context.bbck.nvr(). When it is missing, the step is skipped.
            string name = archive.GetHeader().bwul;
            ArchiveEntry2 entry = archive.GetHeader().bibl().azdq(name, null);
            if (entry != null)
            {
                entry.bwun = context.bbck.nvr();
            }
        }
        // If this outer child is absent, no palette entries are written at all.
        ElementNode5 parent = NodeLookup.FindChildNode(archive.GetHeader(), StringPool.Lookup(-187975291));
        if (parent != null)
        {
            ElementNode5 target = NodeLookup.FindChildNode(parent, StringPool.Lookup(-187975279));
            target.kjg();
            WriteEntries(target);
        }
    }

    /// <summary>
    /// Requires at least four series. Indexes 1, 0, 3 and 2 are written in that order, and then
    /// index 4 onward in ascending order.
    /// </summary>
    private void WriteEntries(ElementNode5 node)
    {
        AddAttribute(node, StringPool.Lookup(-187747854), workbook.GetPaletteState().aekf);
        SeriesInfo[] series = workbook.GetPaletteState().aekk;
        // The series array is fetched before aekw() runs; its entries are then written without
        // rereading the palette state.
        if (series[0] == null)
        {
            workbook.GetPaletteState().aekw();
        }
        WriteSeries(node, series[1]);
        WriteSeries(node, series[0]);
        WriteSeries(node, series[3]);
        WriteSeries(node, series[2]);
        int count = series.Length;
        for (int i = 4; i < count; i++)
        {
            WriteSeries(node, series[i]);
        }
    }

    private void WriteSeries(ElementNode5 node, SeriesInfo info)
    {
        // Each series gets an element named by aqmc. When aqmg() is true and aqmd is set, a single
        // child carries aqmd plus the colour encoded by ColorCodec.agrl, and the method returns
        // early.
        ElementNode5 element = AddElement(node, StringPool.Lookup(-187829861), info.aqmc, StringPool.Lookup(-187906141));
        if (info.aqmg() && info.aqmd != null)
        {
            ElementNode5 criteria = AddElement(element, StringPool.Lookup(-187829861), StringPool.Lookup(-187975583), StringPool.Lookup(-187906141));
            AddAttribute(criteria, StringPool.Lookup(-187710620), info.aqmd);
            AddAttribute(criteria, StringPool.Lookup(-187975564), ColorCodec.agrl(info.aqmf()));
            return;
        }
        // Otherwise a different child carries the colour, then one attribute per NamePair stored
        // under KnownNames.AttrList; that step is skipped when nothing is stored.
        ElementNode5 valueElement = AddElement(element, StringPool.Lookup(-187829861), StringPool.Lookup(-188016593), StringPool.Lookup(-187906141));
        AddAttribute(valueElement, StringPool.Lookup(-187710620), ColorCodec.agrl(info.aqmf()));
        object attributes = info.aqme.atyp(KnownNames.AttrList);
        if (attributes != null)
        {
            foreach (NamePair item in (ArrayList)attributes)
            {
                AddAttribute(valueElement, item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Entries come from the archive's factory, so they belong to the tree that Write outputs.
    /// </summary>
    private void AddAttribute(ElementNode5 node, string name, string value)
    {
        ArchiveEntry2 entry = archive.CreateNamedEntry(name);
        entry.bwun = value;
        node.bibl().azdp(entry);
    }

    private void AddQualifiedAttribute(ElementNode5 node, string prefix, string name, string ns, string value)
    {
        ArchiveEntry2 entry = archive.CreateDescribedEntry(prefix, name, ns);
        entry.bwun = value;
        node.bibl().azdp(entry);
    }

    /// <summary>
    /// Returns the new child so that callers can nest further elements under it.
    /// </summary>
    private ElementNode5 AddElement(ElementNode5 node, string prefix, string name, string ns)
    {
        ElementNode5 element = archive.CreateItemWithFields(prefix, name, ns);
        node.bwuq(element);
        return element;
    }
}
