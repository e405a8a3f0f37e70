/*
 * Adapts the ILineWriter callbacks onto an ElementWriter3 that writes to the given stream as UTF-8
 * without a byte order mark, with each callback forwarding to a single writer call. Names for
 * elements and groups pass through Get, which adds a fixed prefix from the string table. Names
 * given to the text, raw and attribute calls are passed on unchanged.
 */
using System.Text;

/// <summary>
/// Implements <see cref="ILineWriter"/> by writing elements to a stream.
/// </summary>
internal sealed class TextStreamWriter : ILineWriter
{
    private readonly ElementWriter3 writer;
    internal TextStreamWriter(System.IO.Stream stream, bool partBuilder)
    {
        // UTF8Encoding(false) suppresses the byte order mark; partBuilder is passed through as
        // given and the last writer flag is fixed to false.
        writer = new ElementWriter3(stream, new UTF8Encoding(false), partBuilder, false);
    }

    void ILineWriter.RenderPropertyStart(string name)
    {
        writer.WriteStartElement(Get(name));
        // Right after its start tag, each property element receives two fixed attribute pairs from
        // the string table, ahead of any content written later.
        writer.WriteAttribute(StringTable2.Lookup(-2076253915), StringTable2.Lookup(-2076243819));
        writer.WriteAttribute(StringTable2.Lookup(-2076340302), StringTable2.Lookup(-2076986262));
    }

    void ILineWriter.RenderPropertyEnd()
    {
        writer.WriteEndElement();
    }

    void ILineWriter.RenderTableStart(string name)
    {
        writer.WriteStartGroup(Get(name));
    }

    void ILineWriter.RenderTableEnd()
    {
        writer.WriteEndGroup();
    }

    void ILineWriter.RenderRecordStart(string name)
    {
        writer.WriteElementString(Get(name));
    }

    void ILineWriter.RenderRecordEnd(string name)
    {
        writer.WriteEmptyElement(Get(name));
    }

    void ILineWriter.RenderArrayStart(string name)
    {
        writer.WriteText(name);
    }

    void ILineWriter.RenderArrayEnd(string name)
    {
        writer.WriteRaw(name);
    }

    /// <summary>
    /// Unlike the one-argument overload, this writes an attribute on the current element rather
    /// than opening a group, and the name gets no prefix.
    /// </summary>
    void ILineWriter.RenderTableStart(string name, string value)
    {
        writer.WriteAttribute(name, value);
    }

    void ILineWriter.RenderRecord(PropertyBag5 value)
    {
    }

    /// <summary>
    /// Both boolean callbacks return constants, false here and true in RenderImageStart, whatever
    /// has been written so far.
    /// </summary>
    bool ILineWriter.RenderArrayEnd()
    {
        return false;
    }

    bool ILineWriter.RenderImageStart()
    {
        return true;
    }

    private static string Get(string Node)
    {
        // For example, a name "Cell" becomes the looked-up prefix followed by "Cell".
        return StringTable2.Lookup(-2076253867) + Node;
    }
}
