/*
 * Produces a presentation as an in-memory stream in the requested format. ExportToStream opens a
 * presentation through PresentationLoader4, using fresh load options, the license status and the
 * evaluation notice. It saves the presentation into a MemoryStream in the Aspose SaveFormat that
 * GetSaveFormat maps from the requested format, and rewinds the stream. It then hands the
 * presentation object to the container.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Editor.Formats;
using System.IO;

static class PresentationConverter3
{
    #region Internal Methods

    internal static Stream ExportToStream(PresentationFormats format, OfficeDocumentsContainer container)
    {
        MemoryStream outputStream = new MemoryStream();

        Presentation presentation = PresentationLoader4.OpenPresentation(new LoadOptions(), LicenseState3.DefaultResources.CheckStatus(), ProductInfo2.Instance().GetEvaluationNotice());

        presentation.Save(outputStream, GetSaveFormat(format));
        // Rewinds so the caller reads from the first byte rather than from the end of the written
        // data.
        outputStream.Seek(0, SeekOrigin.Begin);
        // The container receives the same presentation that was saved, after the save has
        // finished.
        container.SetPresentation(presentation);

        return outputStream;
    }
    internal static SaveFormat GetSaveFormat(PresentationFormats format)
    {
        // Both Ppt95 and Ppt map to SaveFormat.Ppt. Every other case maps one-to-one.
        if (format == PresentationFormats.Ppt95 || format == PresentationFormats.Ppt) { return SaveFormat.Ppt; }
        if (format == PresentationFormats.Pptx) { return SaveFormat.Pptx; }
        if (format == PresentationFormats.Pptm) { return SaveFormat.Pptm; }
        if (format == PresentationFormats.Pps) { return SaveFormat.Pps; }
        if (format == PresentationFormats.Ppsx) { return SaveFormat.Ppsx; }
        if (format == PresentationFormats.Ppsm) { return SaveFormat.Ppsm; }
        if (format == PresentationFormats.Pot) { return SaveFormat.Pot; }
        if (format == PresentationFormats.Potx) { return SaveFormat.Potx; }
        if (format == PresentationFormats.Potm) { return SaveFormat.Potm; }
        if (format == PresentationFormats.Odp) { return SaveFormat.Odp; }
        if (format == PresentationFormats.Otp) { return SaveFormat.Otp; }

        // Any format not listed above fails here, with its name and extension in the message.
        throw new System.InvalidOperationException($"Internal error - Unexpected value '{format.Name} - {format.Extension}' of PresentationFormats struct");
    }
    #endregion
}
