/*
 * Loads the stream using the node's payload and name, and converts the loaded resource to a Doc
 * image. It then renders that image to a Ps node carrying the input's name, width and height.
 */
using System.IO;

internal sealed class EncryptedStreamProcessor : PageEditorBase, IStreamProcessor
{
    public System.IO.Stream Process(System.IO.Stream a, SizedNode b)
    {
        var loadOptions = new PdfLoadOptions2(b.GetPayload(), b.GetName());
        using (var reader = new PdfLoader2(a, loadOptions, true))
        {
            var image = PageEditorBase.uuc(reader.resource, DocumentFormat.Doc);

            return new PageRangeExtractor().RenderPages(image, new WordsDocumentSource(DocumentFormat.Doc, b.GetName(), false), new SizedNode(DocumentFormat.Ps, b.GetName(), b.GetWidth(), b.GetHeight()));
        }
    }
}
