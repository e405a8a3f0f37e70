/*
 * Loads a Visio diagram from a stream and collects the embedded object data of its foreign shapes
 * across all pages, one DocumentObject per shape.
 */
using Aspose.Diagram;

using System.Collections.Generic;
using System.IO;

internal sealed class VisioForeignDataReader : ExtractorBase
{
    public DocumentObject[] ExtractObjects(Stream source, ExtractionOptions2 options)
    {
        List<DocumentObject> objects = new List<DocumentObject>();
        MemoryStream buffer = new MemoryStream();
        StreamUtilities2.CopyStreamContents(source, buffer);
        VisioDocument document;
        DiagramLoader3 loader = new DiagramLoader3(options.ayxm(), options.ayxn());
        document = new VisioDocument(buffer, loader, true);
        using(document)
        {
            foreach (Page page in document.resource.Pages)
            {
                foreach (Shape shape in page.Shapes)
                {
                    // Only shapes that are foreign and whose foreign data is of Object type are
                    // kept. Other shapes are skipped, and if none match, an empty array is
                    // returned.
                    if (shape.Type == TypeValue.Foreign && shape.ForeignData.ForeignType == ForeignType.Object)
                    {
                        DocumentObject item = new DocumentObject();
                        item.bvqs(shape.ForeignData.ObjectData);
                        objects.Add(item);
                    }
                }
            }
        }
        return objects.ToArray();
    }
}
