/*
 * Writes a fixed XML fragment. A root element with two attributes wraps one element, which holds
 * an empty child with two attributes. All names and values come from StringPool lookups, and the
 * document is ended at the close.
 */
using System.Diagnostics;

internal sealed class StatementWriter
    : WriterBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Workbook workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Host Output;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ElementSource Mode = ElementSource.Default;

    public StatementWriter(Workbook workbook)
    {
        this.workbook = workbook;
        // ElementName comes from the pool and is separate from the names written in Emit.
        this.ElementName = StringPool.Lookup(-187815641);
    }

    /// <summary>
    /// Write object to stream in form of xml.
    /// </summary>
    /// <param name="writer">The writer to save object.</param>
    internal override void Emit(MarkupWriter writer)
    {
        writer.WriteStartElement(StringPool.Lookup(-187815368));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187705839));
        writer.WriteAttributeString(StringPool.Lookup(-187814922), StringPool.Lookup(-187815224));

        writer.WriteStartElement(StringPool.Lookup(-187815416));

        writer.WriteStartElement(StringPool.Lookup(-187815400));
        writer.WriteAttributeString(StringPool.Lookup(-187815191), StringPool.Lookup(-187815214));
        writer.WriteAttributeString(StringPool.Lookup(-187815175), StringPool.Lookup(-187815332));
        // The innermost element may close as self-closing, while the two outer ones always get
        // explicit end tags.
        writer.WriteEndElement();

        writer.WriteFullEndElement();

        writer.WriteFullEndElement();
        // Ends the document, which also closes anything still open on the writer.
        writer.WriteEndDocument();
    }
}
