using System.IO;
using Slides = Aspose.Slides;

/// <summary>
/// Provides methods for integration with Aspose.Slides.
/// </summary>
internal sealed class PresentationProtector : IStreamWriter
{
    /// <summary>
    /// Adds encryption information to the PowerPoint presentation.
    /// </summary>
    /// <param name="output">PowerPoint presentation without encryption information.</param>
    /// <param name="options">PowerPoint document processing options, including the password.</param>
    /// <returns>
    /// PowerPoint presentation with encryption information.
    /// </returns>
    public Stream AddPassword(Stream output, NamedHub options)
    {
        // A null password is passed because the input is expected to be unencrypted. The password
        // to apply comes from GetName.
        Dimensions4 pptLoadOptions = new Dimensions4(options.GetPayload(), (string)null);
        using (PresentationLoader7 loader = new PresentationLoader7(output, pptLoadOptions, true))
        {
            loader.Presentation.ProtectionManager.Encrypt(options.GetName());
            Slides.Presentation multiPresentation = loader.Presentation;
            PresentationHelper.TrimSlides(multiPresentation);
            // Saving happens inside the using block, so the presentation is written while the
            // loader still holds it. The loader is disposed once the stream is returned.
            return PresentationHelper.SaveToStream(multiPresentation, options.GetPayload());
        }
    }

    /// <summary>
    /// Changes the PowerPoint presentation password.
    /// </summary>
    /// <param name="output">PowerPoint presentation with encryption (that is, password-protected, in other words).</param>
    /// <param name="options">Options for work with PowerPoint documents, including the old and new passwords.</param>
    /// <returns>
    /// PowerPoint presentation with the new password.
    /// </returns>
    public Stream UpdatePassword(Stream output, LabeledHub options)
    {
        Dimensions4 pptLoadOptions = new Dimensions4(options.GetPayload(), options.GetName());
        using (PresentationLoader7 loader = new PresentationLoader7(output, pptLoadOptions, true))
        {
            // The current password from GetName is needed only to open the file. Encryption is
            // removed before encrypting with GetLabel, so the saved file opens with the new
            // password alone.
            loader.Presentation.ProtectionManager.RemoveEncryption();
            loader.Presentation.ProtectionManager.Encrypt(options.GetLabel());
            Slides.Presentation multiPresentation = loader.Presentation;
            PresentationHelper.TrimSlides(multiPresentation);
            return PresentationHelper.SaveToStream(multiPresentation, options.GetPayload());
        }
    }

    /// <summary>
    /// Removes encryption from a PowerPoint presentation.
    /// </summary>
    /// <param name="output">PowerPoint presentation with encryption (that is, password-protected, in other words).</param>
    /// <param name="options">Options for work with PowerPoint documents, including the encryption password.</param>
    /// <returns>
    /// PowerPoint presentation without encryption.
    /// </returns>
    public Stream RemovePassword(Stream output, DecryptRequest options)
    {
        // GetName supplies the current password, which is needed to open the encrypted file before
        // its encryption can be removed.
        Dimensions4 pptLoadOptions = new Dimensions4(options.GetPayload(), options.GetName());
        using (PresentationLoader7 loader = new PresentationLoader7(output, pptLoadOptions, true))
        {
            loader.Presentation.ProtectionManager.RemoveEncryption();
            Slides.Presentation multiPresentation = loader.Presentation;
            PresentationHelper.TrimSlides(multiPresentation);
            return PresentationHelper.SaveToStream(multiPresentation, options.GetPayload());
        }
    }

    /// <summary>
    /// Determines whether a PowerPoint file has a password or not.
    /// </summary>
    /// <param name="output">PowerPoint file.</param>
    /// <param name="options">Format of the PowerPoint document.</param>
    /// <returns>
    /// The result of checking the file for the presence of a password.
    /// </returns>
    public bool IsPasswordSet(Stream output, DocumentFormat options)
    {
        // No password is passed here. Only the encryption flag from the presentation info is used.
        Slides.PresentationInfo presentationInfo = Slides.PresentationFactory.Instance.GetPresentationInfo(output);
        return presentationInfo.IsEncrypted;
    }
}
