/*
 * Reads an enveloped structure from a stream and exposes its parts. The constructor takes the data
 * and then the entry from the Encryption cursor, keeps the entry's algorithm, and builds Content
 * from the recipient set and the entry's encrypted content stream. GetRecipients later takes one
 * more value from the same cursor, once and on demand. ExportState2 is a plain holder for an
 * export's offset, name and options.
 */
using System.IO;

internal sealed class CmsEnvelopeStream : ContentReader
{
    internal GroupedLookup Content;
    internal ValueCursor Encryption;
    private CssValueTerm algorithm;
    private AttributeCollection3 recipients;
    private bool recipientsNotRead;

    public CmsEnvelopeStream(Stream stream) : base(stream)
    {
        recipientsNotRead = true;
        Encryption = new ValueCursor((IRowNode)RandomSource.GetContent(16));
        Asn1Collection recipientSet = Asn1Collection.GetInstance(Encryption.TakeData().GetContent());
        ContentData entry = Encryption.TakeEntry();
        algorithm = entry.GetAlgorithm();
        // Pairs the algorithm with a reader over the entry's encrypted content stream in one
        // provider, which BuildStore receives together with the recipient set.
        ContentReader2 reader = new CmsProcessableStream(((IStreamSource2)entry.GetEncryptedContent(4)).GetStream());
        IEntryProvider2 provider = new CipherFactory2.DocumentState(algorithm, reader);
        Content = CipherFactory2.BuildStore(recipientSet, provider);
    }

    public CssValueTerm GetSignerParameters()
    {
        return this.algorithm;
    }

    public string GetContentType()
    {
        return this.algorithm.GetHead().GetId();
    }

    public PdfObject GetOriginator()
    {
        AsnEncodable tail = algorithm.GetTail();
        if (tail != null)
        {
            return tail.GetContent();
        }
        return null;
    }

    public GroupedLookup GetContent()
    {
        return this.Content;
    }

    public AttributeCollection3 GetRecipients()
    {
        // recipientsNotRead makes TakeValue run at most once. If the first call finds no group,
        // recipients stays null, and later calls return null without touching the cursor.
        if (recipients == null && recipientsNotRead)
        {
            IGroupNode group = Encryption.TakeValue();
            recipientsNotRead = false;
            if (group != null)
            {
                ItemList items = new ItemList(new AsnEncodable[0]);
                IContentProvider provider;
                // Each object read is cast to IRowNode, and its content is appended one at a time
                // until ReadObject returns null. An empty group therefore gives an empty
                // collection.
                while ((provider = group.ReadObject()) != null)
                {
                    IRowNode row = (IRowNode)provider;
                    items.AddRange(new AsnEncodable[] { row.GetContent() });
                }
                recipients = new AttributeCollection3(new ElementList(items));
            }
        }
        return recipients;
    }
}

/// <summary>
/// Holds the state of an export.
/// </summary>
internal sealed class ExportState2
{
    private long offset;
    private string name;
    private ExportOptions4 options;

    public ExportState2()
    {
        // Options start as a new ExportOptions4, so Options() is non-null until a caller sets
        // null.
        this.options = new ExportOptions4();
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    /// <returns>The offset.</returns>
    public long Offset()
    {
        return this.offset;
    }
    /// <summary>
    /// Sets the offset.
    /// </summary>
    /// <param name="value">The offset.</param>
    public void Offset(long value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string Name()
    {
        return this.name;
    }
    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="value">The name.</param>
    public void Name(string value)
    {
        this.name = value;
    }

    /// <summary>
    /// Gets the export options.
    /// </summary>
    /// <returns>The export options.</returns>
    public ExportOptions4 Options()
    {
        return this.options;
    }
    /// <summary>
    /// Sets the export options.
    /// </summary>
    /// <param name="value">The export options.</param>
    public void Options(ExportOptions4 value)
    {
        this.options = value;
    }
}
