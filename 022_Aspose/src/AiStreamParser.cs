/*
 * Parses an AI content stream object by object and routes each result into the document. Non-text
 * objects become renderer binders added to the AiDocument, while each text object selects a writer
 * by its text, and that writer fills the document and context. Image-holding writers take the
 * raster sections in stream order. Writers can read raw byte ranges back from the same stream
 * through ReadSection, so the stream stays in a field while ParseStream runs.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiStreamParser
{
    private AiDocument m_document;
    private AiDocumentContext m_context;
    private AiRasterImageSection[] m_sections;
    private AiFormatVersion m_version;
    private LookupForwarder.ResolveCallback m_callback;
    private StreamContainer m_stream;
    public AiStreamParser(AiDocument document, AiDocumentContext context, AiRasterImageSection[] sections, AiFormatVersion version, LookupForwarder.ResolveCallback callback = null)
    {
        m_document = document;
        m_context = context;
        m_sections = sections;
        m_version = version;
        m_callback = callback;
    }
    public void ParseStream(StreamContainer sc)
    {
        m_stream = sc;
        TextBase item = null;
        int sectionIndex = 0;
        TokenCharTables tables = new TokenCharTables();
        StreamLineReader reader = new StreamLineReader(m_stream);
        try
        {
            // Loops while bytes remain or the reader still has unconsumed characters on its
            // current line, so a last line that is already buffered is still parsed.
            while (sc.Position < sc.Length || reader.GetLinePosition() < reader.GetCurrentLine().Length)
            {
                item = ObjectParser.ParseObject(reader, tables);

                if (item == null) continue;
                if (!(item is TextHolder))
                {
                    IRendererBinder binder = HandlerFactory.CreateHandler(item);
                    m_document.Add(binder);
                }
                else
                {
                    IAiDocumentWriter writer = TypeRegistry.Create((item as TextHolder).GetText());
                    if (writer == null) continue;
                    writer.WriteDocument(m_document, m_context, (item as TextHolder).GetText(), m_version, new ValueConverter(ReadSection));
                    m_context.Add(writer);
                    // sectionIndex advances only when a section is attached, so with 2 sections
                    // and 3 image holders the third holder gets no section.
                    if (writer is AiImageHolder && m_sections != null && m_sections.Length > sectionIndex)
                    {
                        (writer as AiImageHolder).Section(m_sections[sectionIndex]);
                        sectionIndex++;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are wrapped in AiParseException, with a message prefix, only for the default
            // version; for any other version the original exception is rethrown.
            if (m_version == default(AiFormatVersion))
            {
                throw new AiParseException(StringTable.DecodeString(2109490971) + ex.Message);
            }
            throw;
        }
    }
    private byte[] ReadSection(string s)
    {
        long i = m_stream.Position;
        if (!StreamHelper2.SeekToMarker(m_stream, s, false))
        {
            throw new Exception("Mismatching constant sequences");
        }
        // The result spans from where the read started to the position SeekToMarker leaves, and
        // TrimBytes is then given the space, CR and LF byte values.
        long l = m_stream.Position - i;
        byte[] src = m_stream.ToBytes(i, l);
        return ArrayHelper.TrimBytes(src, new byte[]
        {
        32,
        13,
        10
        });
    }
    private object ReadSection(string s, object passObjInternal)
    {
        // A null context object means a raw section read, and an AiCommand is resolved by the
        // callback given to the constructor.
        if (passObjInternal is null)
        {
            return ReadSection(s);
        }
        if (passObjInternal is AiCommand)
        {
            return m_callback(s, (AiCommand)passObjInternal);
        }

        throw new Exception("Unknown transaction source");
    }
}
