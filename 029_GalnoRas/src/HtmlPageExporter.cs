/// <summary>
/// Exports one page of a note document as HTML into a caller's stream. WritePageStream builds
/// single-page save options, runs NoteDocumentLoader.Validate on the payload, and then saves the
/// payload with those options.
/// </summary>
internal sealed class HtmlPageExporter : HtmlViewerBase {
    private readonly OneNotePageSource pageSource;

    private OneNotePageSource GetPageSource() {
        return pageSource;
    }

    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        Aspose.Note.Saving.HtmlSaveOptions options = CreateSaveOptions(pageNumber);
        NoteDocumentLoader.Validate(GetPageSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
        GetPageSource().Payload().Save(output, options);
    }

    private Aspose.Note.Saving.HtmlSaveOptions CreateSaveOptions(int pageNumber) {
        Aspose.Note.Saving.HtmlSaveOptions options = new Aspose.Note.Saving.HtmlSaveOptions();
        options.PageCount = 1;
        // Page numbers here are 1-based while PageIndex is 0-based, so page 1 maps to index 0.
        options.PageIndex = pageNumber - 1;
        options.FontFaceTypes = Aspose.Note.Saving.Html.FontFaceType.Woff;
        options.FontsSubsystem = FontsSubsystemFactory.Create(HtmlOptions.DefaultFontName);
        options.ExportCss = Aspose.Note.Saving.Html.ResourceExportType.ExportAsStream;
        options.ExportImages = Aspose.Note.Saving.Html.ResourceExportType.ExportAsStream;
        // CSS and images are always written as streams, and fonts are too unless
        // HtmlOptions.ExcludeFonts is set.
        options.ExportFonts = HtmlOptions.ExcludeFonts ? Aspose.Note.Saving.Html.ResourceExportType.NoExport : Aspose.Note.Saving.Html.ResourceExportType.ExportAsStream;

        return options;
    }
}
