/*
 * Renders one document node, or the shape that stands in for an Office Math node, to an HTML
 * string. It refuses glossary documents and runs a compatibility pass over the owning document. It
 * then writes the node into a memory stream with the stored options and decodes the stream back
 * into text.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Saving;

internal sealed class HtmlExporter2 : IDocumentSaver
{
    private readonly HtmlSaveOptions _options;

    internal HtmlExporter2()
    {
        _options = HtmlSaveOptions.CreateDefault();
    }

    internal HtmlExporter2(HtmlSaveOptions options)
    {
        _options = options;
    }

    public string ExportToHtml(Node node)
    {
        // Both the node itself and its owning document are checked, so a node inside a glossary
        // document is rejected too.
        if (node.NodeType == NodeType.GlossaryDocument)
        {
            throw new InvalidOperationException(StringTable.Get(1247800259));
        }
        if (node.Document.NodeType == NodeType.GlossaryDocument)
        {
            throw new InvalidOperationException(StringTable.Get(1247800911));
        }

        using (Stream stream = new MemoryStream())
        {
            Document document = (Document)node.Document;
            IWarningCallback warningCallback = document.WarningCallback;
            ConversionContext context = new ConversionContext(document, stream, null, _options);
            document.GetLayoutCache().Invalidate(ShapeType2.Export);
            SaveCompatibilityVisitor visitor = new SaveCompatibilityVisitor();
            visitor.ProcessDocument(context);
            OfficeMath officeMath = node as OfficeMath;
            // When the compatibility pass has mapped this Office Math node to a shape, that shape
            // is written in its place.
            if (officeMath != null && visitor.GetOfficeMathShapes().ContainsKey(officeMath))
            {
                node = visitor.GetOfficeMathShapes()[officeMath];
            }
            HtmlDocumentWriter writer = new HtmlDocumentWriter(document, stream, null, _options, context, null, null);
            writer.WriteNode(node);
            visitor.FinishDocument();
            // Puts back the callback read before conversion, once FinishDocument has run.
            document.WarningCallback = warningCallback;
            // Rewinds so the reader starts at the first written byte; decoding falls back to UTF-8
            // only when the options are null.
            stream.Position = 0L;
            Encoding encoding = _options != null ? _options.Encoding : Encoding.UTF8;
            using (StreamReader reader = new StreamReader(stream, encoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
