/*
 * Copies the input into memory, opens it as a PDF with the password and flags from the options,
 * and returns one DocumentObject holding the bytes of each embedded file. A PDF with no embedded
 * files gives an empty array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraneZo;

#pragma warning disable 1591

internal sealed class EmbeddedFileExtractor : ExtractorBase
{
    public DocumentObject[] Extract(Stream source, ExtractionOptions2 options)
    {
        var list = new List<DocumentObject>();
        using (var stream = new MemoryStream())
        {
            StreamUtilities2.CopyStreamContents(source, stream);
            PdfLoader2 loader = new PdfLoader2(stream, new PdfLoadOptions2(options.GetPassword(), options.GetFlags()), true);
            try
            {
                foreach (FileSpecification fileSpecification in loader.resource.EmbeddedFiles)
                {
                    var item = StreamUtilities2.ReadStreamBytes(fileSpecification.Contents);
                    var document = new DocumentObject();
                    document.SetContent(item);
                    list.Add(document);
                }
            }
            finally
            {
                ((IDisposable)loader)?.Dispose();
            }
        }

        // The loader is disposed in the finally block before the memory stream's using block ends,
        // so it never outlives the buffer it reads.
        return list.ToArray();
    }
}
