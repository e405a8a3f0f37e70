/*
 * Saves OneNote pages as PNG through Aspose.Note, validating the payload before every save.
 */
using System.IO;
using Aspose.Note.Saving;

internal sealed class NoteImageConverter : PngViewBase
{
    private ImageSaveOptions _saveOptions;
    private readonly OneNotePageSource _source;

    private OneNotePageSource GetSource()
    {
        return _source;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        var options = GetSaveOptions(pageNumber);
        NoteDocumentLoader.Validate(GetSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
        GetSource().Payload().Save(stream, options);
    }

    private ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        // The options object is created once and reused, so only PageIndex changes between calls.
        // PageIndex is zero-based, so page number 3 saves index 2.
        if (_saveOptions == null)
        {
            _saveOptions = new ImageSaveOptions(Aspose.Note.SaveFormat.Png);
            _saveOptions.FontsSubsystem = FontsSubsystemFactory.Create(pngOptions.DefaultFontName);
        }
        _saveOptions.PageIndex = pageNumber - 1;
        return _saveOptions;
    }
}
