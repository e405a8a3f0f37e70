/*
 * Template for importing a source into a Document. ImportNodes calls PrepareSource, then reads the
 * format kind from GetResourceInfo(). Only FormatKind2.Default continues; every other kind throws.
 * For Default, the document's fcvj value is saved and replaced with an empty string through fcuv,
 * and this object becomes the resource loading callback while the subclass's LoadContent runs;
 * both are restored afterwards. Author, subject and an optional full-page cover image are then
 * taken from the resource info. The IStreamHolder members always report "not finished" and a null
 * stream.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;

internal abstract class DocumentPatcher : IStreamHolder, IResourceLoadingCallback
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Document document;

    protected abstract void PrepareSource();

    protected abstract void LoadContent();

    public abstract ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args);

    protected abstract byte[] ReadImage(int index);

    protected abstract HeaderInfo2 GetResourceInfo();


    protected DocumentPatcher(Document document)
    {
        this.document = document;
    }

    public void ImportNodes()
    {
        PrepareSource();
        // In a C# switch the default label matches only unlisted kinds, whatever its position, so
        // Default still reaches its own case.
        switch (GetResourceInfo().eywh())
        {
            case FormatKind2.InvalidArchive:
                throw new UnsupportedFileFormatException("Invalid archive");
            case FormatKind2.Mhtml:
                throw new UnsupportedFileFormatException("MHTML not supported");
            default:
                throw new System.InvalidOperationException("An unknown page reader type.");
            case FormatKind2.Default:
            {
                string secureBaseUri = GetDocument().fcvj();
                IResourceLoadingCallback originalCallback = GetDocument().ResourceLoadingCallback;

                // The finally block restores the fcvj value and the previous callback even if
                // LoadContent throws, so the document is never left routed to this patcher.
                try
                {
                    GetDocument().fcuv(string.Empty);
                    GetDocument().ResourceLoadingCallback = this;
                    LoadContent();
                }
                finally
                {
                    GetDocument().fcuv(secureBaseUri);
                    GetDocument().ResourceLoadingCallback = originalCallback;
                }

                // These steps run only after a load that did not throw, with the original callback
                // already back in place.
                SetAuthor();
                SetSubject();
                InsertCoverImage();
                return;
            }
        }
    }

    public bool IsFinished()
    {
        return false;
    }

    public Stream OutputStream()
    {
        return null;
    }

    private void SetAuthor()
    {
        // The author value comes from eywd, called with eywi(). It is assigned only when
        // StringHelper.IsValid accepts it, so an existing Author is otherwise kept.
        string title = GetResourceInfo().eywd(GetResourceInfo().eywi());
        if (StringHelper.IsValid(title))
            GetDocument().BuiltInDocumentProperties.Author = title;
    }

    private void SetSubject()
    {
        // The same as SetAuthor, but using eywe with eywi() to fill Subject.
        string subject = GetResourceInfo().eywe(GetResourceInfo().eywi());
        if (StringHelper.IsValid(subject))
            GetDocument().BuiltInDocumentProperties.Subject = subject;
    }

    private void InsertCoverImage()
    {
        int imageIndex = GetResourceInfo().eywe();
        // An index of -1 means there is no cover, and the document is left untouched.
        if (imageIndex == -1)
            return;

        var builder = new DocumentBuilder(GetDocument());

        byte[] imageBytes = ReadImage(imageIndex);
        Shape imageShape = builder.InsertImage(imageBytes);
        imageShape.WrapType = WrapType.TopBottom;
        imageShape.HorizontalAlignment = HorizontalAlignment.Center;
        imageShape.VerticalAlignment = VerticalAlignment.Center;
        imageShape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
        imageShape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
        // The aspect lock is released while both sizes are set so that each page dimension is
        // applied as given, and it is locked again afterwards.
        imageShape.AspectRatioLocked = false;
        imageShape.Width = builder.PageSetup.PageWidth;
        imageShape.Height = builder.PageSetup.PageHeight;
        imageShape.AspectRatioLocked = true;

        // The page break after the image moves the following content onto the next page.
        builder.InsertBreak(BreakType.PageBreak);
    }

    protected Document GetDocument()
    {
        return document;
    }
}
