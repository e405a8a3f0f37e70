/*
 * Opens a presentation from a stream and hands it to ConvertPresentation, disposing it as soon as
 * conversion returns. OpenPresentation checks the encryption state before loading. An encrypted
 * file without a password throws PasswordRequiredException, and a password is applied only when
 * the file is encrypted. Every external resource the presentation requests is skipped.
 */
using System.IO;
using Aspose.Slides;
using GalnoRas.Viewer.Exceptions;

internal static partial class PresentationLoader2
{
    internal static HtmlExportDocument LoadSlides(Stream stream, int index, bool flag, string password, bool secondFlag, bool thirdFlag)
    {
        StreamUtilities.ValidateReadable(stream, false);
        HtmlExportDocument result;
        using (Presentation presentation = PresentationLoader2.OpenPresentation(stream, password))
        {
            result = PresentationLoader2.ConvertPresentation(presentation, index, flag, secondFlag, thirdFlag);
        }
        return result;
    }

    private static Presentation OpenPresentation(Stream stream, string password)
    {
        bool flag = !string.IsNullOrEmpty(password);
        LoadOptions loadOptions = new LoadOptions(LoadFormat.Auto);
        IPresentationInfo presentationInfo = PresentationFactory.Instance.GetPresentationInfo(stream);
        if (presentationInfo.IsEncrypted && !flag)
        {
            throw new PasswordRequiredException(StringTable.Lookup(678710833));
        }
        // A password supplied for an unencrypted file is ignored.
        if (presentationInfo.IsEncrypted && flag)
        {
            loadOptions.Password = password;
        }
        loadOptions.ResourceLoadingCallback = new PresentationLoader2.ResourceLoadingCallback();
        return PresentationLoader.Load(stream, loadOptions, true, string.Empty);
    }

    private sealed class ResourceLoadingCallback : IResourceLoadingCallback
    {
        public ResourceLoadingCallback()
        {
        }

        public ResourceLoadingAction ResourceLoading(IResourceLoadingArgs args)
        {
            // Returning Skip for every request means linked resources are never fetched during
            // loading.
            return ResourceLoadingAction.Skip;
        }
    }
}
