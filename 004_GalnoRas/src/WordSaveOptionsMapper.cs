/*
 * Builds save options for a document from word-processing conversion options. It maps the
 * requested file type to a save format and creates save options for that format. It then copies
 * the password onto the options when they are OOXML, DOC or ODT options, and copies the image
 * setting when they are RTF or Markdown options.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Options.Convert;
using Exceptions = GalnoRas.Conversion.Exceptions;
using FileTypes = GalnoRas.Conversion.FileTypes;

internal sealed class WordSaveOptionsMapper : LoadConverterBase<Document, SaveOptions>
{

    public override SaveOptions ConvertItem(Document doc, QuavaLioptions options)
	{
        // The cast throws InvalidCastException if another options type is passed in.
        var quavaLioptions = (WordProcessingQuavaLioptions) options;
        // The table is rebuilt on every call and lists eleven types; Txt maps to Text and Md to
        // Markdown.
        Dictionary<FileTypes.WordProcessingFileType, SaveFormat> mapping = new Dictionary<FileTypes.WordProcessingFileType, ZenbeMex.SaveFormat>();
        mapping.Add(FileTypes.WordProcessingFileType.Docx, SaveFormat.Docx);
        mapping.Add(FileTypes.WordProcessingFileType.Doc, SaveFormat.Doc);
        mapping.Add(FileTypes.WordProcessingFileType.Docm, SaveFormat.Docm);
        mapping.Add(FileTypes.WordProcessingFileType.Rtf, SaveFormat.Rtf);
        mapping.Add(FileTypes.WordProcessingFileType.Txt, SaveFormat.Text);
        mapping.Add(FileTypes.WordProcessingFileType.Odt, SaveFormat.Odt);
        mapping.Add(FileTypes.WordProcessingFileType.Ott, SaveFormat.Ott);
        mapping.Add(FileTypes.WordProcessingFileType.Dot, SaveFormat.Dot);
        mapping.Add(FileTypes.WordProcessingFileType.Dotm, SaveFormat.Dotm);
        mapping.Add(FileTypes.WordProcessingFileType.Dotx, SaveFormat.Dotx);
        mapping.Add(FileTypes.WordProcessingFileType.Md, SaveFormat.Markdown);
        SaveFormat saveFormat;
        if (mapping.ContainsKey(quavaLioptions.Format))
        {
            saveFormat = mapping[quavaLioptions.Format];
        }
        else
        {
            // Any format not in the table throws this exception carrying the requested format.
            throw new Exceptions.FileTypeNotSupportedException(quavaLioptions.Format);
        }
        SaveOptions saveOptions = SaveOptions.CreateSaveOptions(saveFormat);
        // A null or empty password leaves the created options untouched; for other formats, such
        // as RTF or text, none of the casts succeed and the password is ignored.
        if (!string.IsNullOrEmpty(quavaLioptions.Password))
        {
            var ooxmlSaveOptions = saveOptions as OoxmlSaveOptions;
            if (ooxmlSaveOptions != null)
            {
                ooxmlSaveOptions.Password = quavaLioptions.Password;
            }
            var docSaveOptions = saveOptions as DocSaveOptions;
            if (docSaveOptions != null)
            {
                docSaveOptions.Password = quavaLioptions.Password;
            }
            var odtSaveOptions = saveOptions as OdtSaveOptions;
            if (odtSaveOptions != null)
            {
                odtSaveOptions.Password = quavaLioptions.Password;
            }
        }
        // The nested RTF and Markdown option objects are read only when the format matches, so
        // each is needed just for its own format.
        var rtfSaveOptions = saveOptions as RtfSaveOptions;
        if (rtfSaveOptions != null)
        {
            rtfSaveOptions.ExportImagesForOldReaders = quavaLioptions.RtfOptions.ExportImagesForOldReaders;
        }
        var mdSaveOptions = saveOptions as MarkdownSaveOptions;
        if (mdSaveOptions != null)
        {
            mdSaveOptions.ExportImagesAsBase64 = quavaLioptions.MarkdownOptions.ExportImagesAsBase64;
        }
        return saveOptions;
	}
}
