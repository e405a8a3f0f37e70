/*
 * Saves one page of a note document to a stream as an image. Save8 takes a 1-based page number and
 * gets cached save options whose PageIndex is set to that number minus one. It then calls
 * DocumentGuard.bkoj and saves.
 */
using System.IO;
using Aspose.Note;
using Aspose.Note.Fonts;
using Aspose.Note.Saving;

internal sealed class NoteImageExporter : ImageWriterBase
{
    private ImageSaveOptions saveOptions;

    private readonly ImageDocument document;

    private ImageDocument GetDocument()
    {
        return document;
    }

    protected internal override void Save8(int num, Stream stream)
    {
        ImageSaveOptions imageSaveOptions = GetSaveOptions(num);
        DocumentGuard.bkoj(GetDocument().bjxc(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        GetDocument().bjxc().Save(stream, (SaveOptions)imageSaveOptions);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        // Options are built once and reused. Each call overwrites PageIndex, so it holds the last
        // requested page.
        if (saveOptions == null)
        {
            saveOptions = new ImageSaveOptions((SaveFormat)1);
            ((SaveOptions)saveOptions).FontsSubsystem = (FontsSubsystem)FontResolver2.bdut(CadSettings.DefaultFontName);
        }
        ((SaveOptions)saveOptions).PageIndex = pageNumber - 1;
        return saveOptions;
    }
}
