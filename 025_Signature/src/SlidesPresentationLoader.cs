/*
 * Opens PowerPoint presentations for a signing operation. OpenPresentation reads the stream from
 * operation.GetHandler().dkz() and goes through OpenFromStream to OpenWithOptions, whose state
 * argument is not used. The slide count of the last opened presentation is stored in SlideCount on
 * this singleton and passed to ValidateStreamLength.
 */
using System.IO;
using Aspose.Slides;

/// <summary>
/// Загрузка Power Point документов
/// </summary>
internal sealed class SlidesPresentationLoader : SingletonBase<SlidesPresentationLoader>, ISaveHandler
{
    private int slideCount;

    public int SlideCount
    {
        get
        {
            return this.slideCount;
        }

        set
        {
            this.slideCount = value;
        }
    }

    public object OpenPresentation(SignatureOperation operation)
    {
        Stream stream = operation.GetHandler().dkz();
        return this.OpenFromStream(stream, operation);
    }

    public object OpenFromStream(Stream stream, SignatureOperation operation)
    {
        return this.OpenWithOptions(stream, operation, false);
    }

    public object OpenWithOptions(Stream stream, SignatureOperation operation, object state)
    {
        Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
        if (stream.CanSeek)
        {
            // For seekable streams the presentation info is read first, then the position is reset
            // so the Presentation constructor starts at the beginning; IsEncrypted is passed to
            // cqa.
            IPresentationInfo info = PresentationFactory.Instance.GetPresentationInfo(stream);
            StreamUtils.ResetPosition(stream);
            operation.GetLoadOptions().cqa(info.IsEncrypted);
        }

        // The password is applied only when dob() is true and the password is non-empty.
        if (operation.GetLoadOptions().dob() && operation.GetLoadOptions() != null && !string.IsNullOrEmpty(operation.GetLoadOptions().Password))
        {
            loadOptions.Password = operation.GetLoadOptions().Password;
        }

        Presentation presentation = new Presentation(stream, loadOptions);
        this.SlideCount = presentation.Slides.Count;
        operation.ValidateStreamLength(stream, this.SlideCount);
        return presentation;
    }
}
