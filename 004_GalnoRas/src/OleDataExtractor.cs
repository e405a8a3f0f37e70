/*
 * Copies the input into memory and opens it as a presentation sized from the option values. It
 * then collects the embedded file data of each OLE object frame, in slide and shape order.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class OleDataExtractor : ExtractorBase
{
    public DocumentObject[] Extract(Stream s, ExtractionOptions2 options)
    {
        List<DocumentObject> list = new List<DocumentObject>();
        var tempStream = new MemoryStream();
        StreamUtilities2.CopyStreamContents(s, tempStream);
        using (PresentationLoader7 presentation = new PresentationLoader7(tempStream, new Dimensions4(options.ayxm(),
            options.ayxn()), true))
        {
            foreach (var slide in presentation.arfk.Slides)
            {
                foreach (var shape in slide.Shapes)
                {
                    // Other shapes are skipped, so a presentation without OLE frames returns an
                    // empty array.
                    Aspose.Slides.OleObjectFrame oleObjectFrame = shape as Aspose.Slides.OleObjectFrame;
                    if (oleObjectFrame != null)
                    {
                        DocumentObject item = new DocumentObject();
                        item.bvqs(oleObjectFrame.EmbeddedData.EmbeddedFileData);
                        list.Add(item);
                    }
                }
            }
        }
        return list.ToArray();
    }
}
