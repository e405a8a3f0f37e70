/*
 * Produces a newly created, empty document already saved into a memory stream in a requested
 * format. Each method follows the same steps: create the Document, pass it through
 * DocumentHelper.ProcessDocument with the license status, choose save options for the format,
 * save, rewind the stream and hand the Document to the container. The three methods differ only in
 * which format family they accept and how they map it to options.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Editor.Formats;

#nullable disable
internal static class BlankDocumentStreams
{
  /// <summary>
  /// Doc and Dot map to DocSaveOptions, while Docx, Docm, Dotx, Dotm and FlatOpc map to
  /// OoxmlSaveOptions. Odt and Ott use OdtSaveOptions, and Rtf and WordML use their own options
  /// types with SaveFormat set in an initializer.
  /// </summary>
  internal static Stream ToWordStream(WordProcessingFormats format, OfficeDocumentsContainer container)
  {
    MemoryStream stream = new MemoryStream();
    Document document = new Document();
    // Processing runs before the save, so the saved bytes reflect whatever it applied to the
    // document.
    DocumentHelper.ProcessDocument(document, LicenseState3.DefaultResources.CheckStatus());
    SaveOptions saveOptions;
    if (format == WordProcessingFormats.Doc)
      saveOptions = new DocSaveOptions(SaveFormat.Doc);
    else if (format == WordProcessingFormats.Dot)
    {
      saveOptions = new DocSaveOptions(SaveFormat.Dot);
    }
    else
    {
      if (format == WordProcessingFormats.Docx)
        saveOptions = new OoxmlSaveOptions(SaveFormat.Docx);
      else if (format == WordProcessingFormats.Docm)
      {
        saveOptions = new OoxmlSaveOptions(SaveFormat.Docm);
      }
      else
      {
        if (format == WordProcessingFormats.Dotx)
          saveOptions = new OoxmlSaveOptions(SaveFormat.Dotx);
        else if (format == WordProcessingFormats.Dotm)
        {
          saveOptions = new OoxmlSaveOptions(SaveFormat.Dotm);
        }
        else
        {
          if (format == WordProcessingFormats.Odt)
            saveOptions = new OdtSaveOptions(SaveFormat.Odt);
          else if (format == WordProcessingFormats.Ott)
          {
            saveOptions = new OdtSaveOptions(SaveFormat.Ott);
          }
          else
          {
            if (format == WordProcessingFormats.Rtf)
              saveOptions = new RtfSaveOptions()
              {
                SaveFormat = SaveFormat.Rtf
              };
            else if (format == WordProcessingFormats.FlatOpc)
            {
              saveOptions = new OoxmlSaveOptions(SaveFormat.FlatOpc);
            }
            else
            {
              // A format matching none of the branches throws before anything is written, leaving
              // the new stream empty and the container untouched.
              if (format != WordProcessingFormats.WordML)
                throw new InvalidOperationException(string.Format("Unknown value of 'Formats.WordProcessingFormats' struct - {0} ({1})", format.Name, format.Extension));
              saveOptions = new WordML2003SaveOptions()
              {
                SaveFormat = SaveFormat.WordML
              };
            }
          }
        }
      }
    }

    document.Save(stream, saveOptions);
    // After writing, the position sits past the saved bytes; rewinding lets the caller read the
    // whole document from byte 0.
    stream.Seek(0L, SeekOrigin.Begin);
    // The container receives the same Document object whose bytes were just saved into the stream.
    container.SetDocument(document);
    return stream;
  }

  /// <summary>
  /// Pdf is the only accepted value; every other value throws before saving.
  /// </summary>
  internal static Stream ToFixedLayoutStream(FixedLayoutFormats format, OfficeDocumentsContainer container)
  {
    MemoryStream stream = new MemoryStream();
    Document document = new Document();
    DocumentHelper.ProcessDocument(document, LicenseState3.DefaultResources.CheckStatus());
    SaveOptions saveOptions;
    if (format == FixedLayoutFormats.Pdf)
    {
      saveOptions = new PdfSaveOptions();
    }
    else
    {
      throw new InvalidOperationException(string.Format("Unknown value of 'Formats.WordProcessingFormats' struct - {0} ({1})", format.Name, format.Extension));
    }
    document.Save(stream, saveOptions);
    stream.Seek(0L, SeekOrigin.Begin);
    container.SetDocument(document);
    return stream;
  }

  internal static Stream ToEBookStream(EBookFormats format, OfficeDocumentsContainer container)
  {
    MemoryStream stream = new MemoryStream();
    Document document = new Document();
    DocumentHelper.ProcessDocument(document, LicenseState3.DefaultResources.CheckStatus());
    // One options object serves all three e-book formats; only SaveFormat changes, and the UTF-8
    // encoding applies to each of them.
    HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions()
    {
      Encoding = Encoding.UTF8
    };
    if (format == EBookFormats.Epub)
      htmlSaveOptions.SaveFormat = SaveFormat.Epub;
    else if (format == EBookFormats.Azw3)
    {
      htmlSaveOptions.SaveFormat = SaveFormat.Azw3;
    }
    else
    {
      if (format != EBookFormats.Mobi)
        throw new InvalidOperationException(string.Format("Unknown value of 'Formats.WordProcessingFormats' struct - {0} ({1})", format.Name, format.Extension));
      htmlSaveOptions.SaveFormat = SaveFormat.Mobi;
    }
    document.Save(stream, htmlSaveOptions);
    stream.Seek(0L, SeekOrigin.Begin);
    container.SetDocument(document);
    return stream;
  }
}
