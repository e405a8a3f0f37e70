/*
 * Writes metadata signatures into a presentation's custom document properties. Sign does nothing
 * unless the processor's document content is a presentation. It then walks the processor's
 * options, skipping anything that is not a MetadataSignOptions or has no signatures. Each
 * signature for which SignKeys reports neither a signature entry nor an info entry is written as a
 * property, recorded on its options and logged, and progress is reported once per options object.
 * CompleteSigning sits in a finally block so it runs even if a write throws, and cancellation is
 * checked only between options objects.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PresentationMetadataSigner : TypeCache<PresentationMetadataSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        Aspose.Slides.Presentation presentation = processor.GetDocument().GetContent() as Aspose.Slides.Presentation;
        if (presentation == null)
        {
            return;
        }
        foreach (SignOptions options in processor.GetSignOptions().GetItems())
        {
            MetadataSignOptions metadataOptions = options as MetadataSignOptions;
            if (metadataOptions == null || metadataOptions.Signatures == null)
            {
                continue;
            }
            try
            {
                foreach (MetadataSignature signature in metadataOptions.Signatures)
                {
                    if (!SignKeys.IsSignatureEntry(signature.Name) && !SignKeys.IsInfoEntry(signature.Name))
                    {
                        SetCustomProperty(presentation, signature);
                        metadataOptions.AddSignature(new object[] { signature });
                        processor.LogSignatureAdded(metadataOptions, 0);
                    }
                }
                processor.RaiseProcessProgress();
            }
            finally
            {
                metadataOptions.CompleteSigning();
            }
            if (processor.GetIsCanceled())
            {
                return;
            }
        }
    }

    /// <summary>
    /// This method has no body, so calling it changes neither the document nor the options.
    /// </summary>
    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }

    /// <summary>
    /// Any existing property with the same name is removed first, so the value is replaced and its
    /// stored type follows signature.Type. Boolean, Integer, Double and DateTime are written as
    /// typed values; every other type falls through to the string form.
    /// </summary>
    internal static void SetCustomProperty(Aspose.Slides.Presentation presentation, MetadataSignature signature)
    {
        string name = signature.Name;
        if (presentation.DocumentProperties.ContainsCustomProperty(name))
        {
            presentation.DocumentProperties.RemoveCustomProperty(name);
        }
        switch (signature.Type)
        {
            case MetadataType.Boolean:
                presentation.DocumentProperties.SetCustomPropertyValue(name, signature.ToBoolean());
                return;
            case MetadataType.Integer:
                presentation.DocumentProperties.SetCustomPropertyValue(name, signature.ToInteger());
                return;
            case MetadataType.Double:
                presentation.DocumentProperties.SetCustomPropertyValue(name, signature.ToDouble());
                return;
            case MetadataType.DateTime:
                presentation.DocumentProperties.SetCustomPropertyValue(name, signature.ToDateTime());
                return;
        }
        presentation.DocumentProperties.SetCustomPropertyValue(name, signature.ToString());
    }
}
