/*
 * Builds a library save-options object for a requested output format, with one factory per
 * document family: cells, the ZenbeMex and DraneZo families, diagrams, notes and zip archives.
 * Each factory switches on the format to choose the options class and sets only the few properties
 * that family needs. The password and encoding arguments are applied only in the branches that
 * read them.
 */
using System.Text;

/// <summary>
/// Static class SaveOptionsFactory provides simple methods 
/// to create suitable save options based on file format converted to.
/// </summary>
internal static class SaveOptionsFactory
{


    /// <summary>
    /// Create suitable options for the type of document.
    /// </summary>
    /// <param name="saveFormat">Save Format of the document.</param>
    /// <returns>save options object</returns>
    public static Aspose.Cells.SaveOptions CreateCellsOptions(Aspose.Cells.SaveFormat saveFormat)
    {
        // Formats that share an options class are grouped together. Pdf, Markdown and Dif options
        // are built without the format argument.
        switch (saveFormat)
        {
            // CSV and TabDelimited both use TxtSaveOptions; the format passed in tells them apart.
            case Aspose.Cells.SaveFormat.CSV:
                return new Aspose.Cells.TxtSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.TabDelimited:
                return new Aspose.Cells.TxtSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Excel97To2003:
                return new Aspose.Cells.XlsSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.SpreadsheetML:
                return new Aspose.Cells.SpreadsheetML2003SaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Xlsx:
            case Aspose.Cells.SaveFormat.Xlsm:
            case Aspose.Cells.SaveFormat.Xltx:
            case Aspose.Cells.SaveFormat.Xltm:
            case Aspose.Cells.SaveFormat.Xlam:
                return new Aspose.Cells.OoxmlSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Xlsb:
                return new Aspose.Cells.XlsbSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Html:
            case Aspose.Cells.SaveFormat.MHtml: return new Aspose.Cells.HtmlSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Pdf:
                return new Aspose.Cells.PdfSaveOptions();
            case Aspose.Cells.SaveFormat.Ods:
                return new Aspose.Cells.OdsSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Xps:
                return new Aspose.Cells.XpsSaveOptions(saveFormat);
            // Tiff is the only image format handled here, and it uses the generic
            // ImageSaveOptions.
            case Aspose.Cells.SaveFormat.Tiff:
                return new Aspose.Cells.ImageSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Svg:
                return new Aspose.Cells.SvgSaveOptions(saveFormat);
            case Aspose.Cells.SaveFormat.Markdown:
                return new Aspose.Cells.MarkdownSaveOptions();
            case Aspose.Cells.SaveFormat.Dif:
                return new Aspose.Cells.DifSaveOptions();
            // Any format not listed still gets OoxmlSaveOptions carrying that format, so this
            // method never returns null.
            default:
                return new Aspose.Cells.OoxmlSaveOptions(saveFormat);
        }
    }



    /// <summary>
    /// Create suitable options for the type of document.
    /// </summary>
    /// <param name="saveFormat">Save Format of the document.</param>
    /// <returns>save options object</returns>
    public static ZenbeMex.Saving.SaveOptions CreateWordsOptions(ZenbeMex.SaveFormat saveFormat, string save_password, Encoding save_encoding)
    {
        // Passes Compliancy100, which the compliance check below skips, so callers of this
        // overload never get a compliance setting.
        return CreateWordsOptionsDetailed(saveFormat, save_password: save_password, save_compliance: PageCountLimit.Compliancy100, save_encoding: save_encoding);
    }

    public static ZenbeMex.Saving.SaveOptions CreateWordsOptionsDetailed(ZenbeMex.SaveFormat saveFormat, string save_password, PageCountLimit save_compliance, Encoding save_encoding)
    {
        ZenbeMex.Saving.SaveOptions options;

        switch (saveFormat)
        {
            // For the OOXML family, a non-empty password and any compliance other than
            // Compliancy100 are applied. OptionMapper translates the compliance value into the
            // library's own value.
            case ZenbeMex.SaveFormat.Docx:
            case ZenbeMex.SaveFormat.Docm:
            case ZenbeMex.SaveFormat.Dotx:
            case ZenbeMex.SaveFormat.Dotm:
                options = new ZenbeMex.Saving.OoxmlSaveOptions(saveFormat);
                // A null or empty password leaves the document unprotected; the same check is
                // repeated for Doc, Odt and Ott.
                if ((save_password != null) && !string.IsNullOrEmpty(save_password))
                {
                    ((ZenbeMex.Saving.OoxmlSaveOptions)options).Password = save_password;
                }

                if (save_compliance != PageCountLimit.Compliancy100)
                {
                    ((ZenbeMex.Saving.OoxmlSaveOptions)options).Compliance = OptionMapper.ToAsposeOoxmlCompliance(save_compliance);
                }
                break;

            // The Doc and Dot branches accept a password but ignore compliance.
            case ZenbeMex.SaveFormat.Doc:
            case ZenbeMex.SaveFormat.Dot:
                options = new ZenbeMex.Saving.DocSaveOptions(saveFormat);
                if ((save_password != null) && !string.IsNullOrEmpty(save_password))
                {
                    ((ZenbeMex.Saving.DocSaveOptions)options).Password = save_password;
                }
                break;

            case ZenbeMex.SaveFormat.Odt:
                options = new ZenbeMex.Saving.OdtSaveOptions(saveFormat);
                if ((save_password != null) && !string.IsNullOrEmpty(save_password))
                {
                    ((ZenbeMex.Saving.OdtSaveOptions)options).Password = save_password;
                }
                break;

            // Ott is built with the Odt options class, and SaveFormat is then set explicitly to
            // Ott.
            case ZenbeMex.SaveFormat.Ott:
                options = new ZenbeMex.Saving.OdtSaveOptions(saveFormat);
                ((ZenbeMex.Saving.OdtSaveOptions)options).SaveFormat = ZenbeMex.SaveFormat.Ott;
                if ((save_password != null) && !string.IsNullOrEmpty(save_password))
                {
                    ((ZenbeMex.Saving.OdtSaveOptions)options).Password = save_password;
                }
                break;

            case ZenbeMex.SaveFormat.Text:
                options = new ZenbeMex.Saving.TxtSaveOptions();
                // The encoding is set only when it is non-null and different from
                // Encoding.Default; otherwise the options keep their own default.
                if ((save_encoding != null) && (save_encoding != Encoding.Default))
                {
                    ((ZenbeMex.Saving.TxtSaveOptions)options).Encoding = save_encoding;
                }
                break;

            // HTML and MHTML embed images as Base64 and ignore both the password and the encoding.
            case ZenbeMex.SaveFormat.Html:
                ZenbeMex.Saving.HtmlSaveOptions html_save_options = new ZenbeMex.Saving.HtmlSaveOptions();
                html_save_options.SaveFormat = ZenbeMex.SaveFormat.Html;
                html_save_options.ExportImagesAsBase64 = true;
                options = html_save_options;
                break;

            case ZenbeMex.SaveFormat.Mhtml:
                ZenbeMex.Saving.HtmlSaveOptions mhtml_save_options = new ZenbeMex.Saving.HtmlSaveOptions();
                mhtml_save_options.SaveFormat = ZenbeMex.SaveFormat.Mhtml;
                mhtml_save_options.ExportImagesAsBase64 = true;
                options = mhtml_save_options;
                break;

            // Every other format takes the library's generic options, with no password or encoding
            // applied.
            default:
                options = ZenbeMex.Saving.SaveOptions.CreateSaveOptions(saveFormat);
                break;
        }

        // Runs after every branch, so each options object returned has memory optimization
        // enabled.
        options.MemoryOptimization = true;

        return options;
    }


    /// <summary>
    /// Create suitable options for the type of document.
    /// </summary>
    /// <param name="saveFormat">Save Format of the document.</param>
    /// <returns>save options object</returns>
    public static Aspose.Diagram.Saving.SaveOptions CreateDiagramOptions(DocumentFormat saveFormat, string save_password)
    {
        // The format is first mapped to the diagram library's own format by SaveFormatMapper2.
        Aspose.Diagram.Saving.SaveOptions saveOption = new Aspose.Diagram.Saving.DiagramSaveOptions(SaveFormatMapper2.ToDiagramFormat(saveFormat));
        return saveOption;
    }



    /// <summary>
    /// Create suitable options for the type of document.
    /// </summary>
    /// <param name="saveFormat">Save Format of the document.</param>
    /// <returns>save options object</returns>
    public static DraneZo.SaveOptions CreatePdfOptions(DraneZo.SaveFormat saveFormat)
    {
        // Only TeX, Epub, Xps and Doc get their own options; Pdf and any other format fall through
        // to PdfSaveOptions.
        switch (saveFormat)
        {
            case DraneZo.SaveFormat.TeX:
                return new DraneZo.LaTeXSaveOptions();
            case DraneZo.SaveFormat.Epub:
                DraneZo.EpubSaveOptions saveOptions = new DraneZo.EpubSaveOptions();
                {
                    // Epub output uses the Fixed content recognition mode.
                    saveOptions.ContentRecognitionMode = DraneZo.EpubSaveOptions.RecognitionMode.Fixed;
                }
                return saveOptions;
            case DraneZo.SaveFormat.Xps:
                return new DraneZo.XpsSaveOptions();
            case DraneZo.SaveFormat.Doc:
                return new DraneZo.DocSaveOptions();
            default:
                return new DraneZo.PdfSaveOptions();
        }
    }

    public static Aspose.Note.Saving.SaveOptions CreateOneNoteOptions(DocumentFormat saveFormat, string save_password)
    {
        // The same OneSaveOptions type is returned on every call.
        Aspose.Note.Saving.OneSaveOptions saveOptions = new Aspose.Note.Saving.OneSaveOptions();
        // The password is copied exactly as given, null included.
        saveOptions.DocumentPassword = save_password;
        return saveOptions;
    }
    /// <summary>
    /// Create suitable options for the type of document.
    /// </summary>
    /// <returns>save options object</returns>
    public static Aspose.Zip.Saving.ArchiveSaveOptions CreateZipOptions(DocumentFormat saveFormat)
    {
        // Every call gets the same settings: in-memory parallel compression in every case, and
        // Encoding.Default.
        return new Aspose.Zip.Saving.ArchiveSaveOptions
        {
            ParallelOptions = new Aspose.Zip.Saving.ParallelOptions()
            {
                ParallelCompressInMemory = Aspose.Zip.Saving.ParallelCompressionMode.Always
            },
            Encoding = Encoding.Default
        };
    }
}
