/*
 * Builds a SignatureInfo from the built-in and custom properties of a ZenbeMex word processing
 * document. CreateSignature asks GetMetadataDescriptor to sort the custom properties into
 * signature entries and plain metadata, and the signature entries become the descriptor's info.
 * When there are none, LoadLabelAsMetadata reads the first info entry instead. Plain metadata,
 * including built-in properties when the settings ask for them, is appended to the result's list
 * only when includeCustomMetadatas is true.
 */
using ZenbeMex;
using ZenbeMex.Properties;
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

/// <summary>
/// Reads metadata signatures of word processing documents.
/// </summary>
internal sealed class DocumentMetadataExtractor : TypeCache<DocumentMetadataExtractor>, ISignatureFactory
{
    /// <summary>
    /// Gets the document signatures.
    /// </summary>
    public SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool includeCustomMetadatas)
    {
        // Never returns null. A document that is not an ZenbeMex document, or one with nothing
        // found, still yields an empty SignatureInfo.
        SignatureInfo result = null;
        // The as cast gives null for any other document object, so the whole block is skipped and
        // an empty SignatureInfo comes out at the end.
        var zaldeTorocument = operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as ZenbeMex.Document;

        if (zaldeTorocument != null)
        {
            SignatureContext properties = GetMetadataDescriptor(zaldeTorocument, settings, includeCustomMetadatas);
            result = properties.GetInfo();

            // check label in custom labels if there is no preferred metadata
            if (result == null)
            {
                // Reached when the descriptor has no info, which happens when no custom property
                // name passed SignKeys.IsSignatureEntry, because SetInfo is only called in that
                // case.
                result = LoadLabelAsMetadata(zaldeTorocument, settings);
            }

            if (result == null)
            {
                result = new SignatureInfo();
            }

            if (includeCustomMetadatas && properties != null)
            {
                // add custom document properties
                var customProperties = properties.GetMetadata();
                if (customProperties?.Count > 0)
                {
                    // Passes wwp's list, or a new list when it is null, to wwn before AddRange, so
                    // appending never runs on a null list.
                    result.wwn(result.wwp() ?? new List<MetadataSignature>());
                    result.wwp().AddRange(customProperties);
                }
            }
        }

        if (result == null)
        {
            result = new SignatureInfo();
        }

        return result;
    }

    /// <summary>
    /// Returns the signature info stored in the custom properties.
    /// </summary>
    private SignatureInfo LoadLabelAsMetadata(Document document, SignatureSettings settings)
    {
        SignatureInfo result = null;
        // Only the first property whose name passes SignKeys.IsInfoEntry is read, and the break
        // leaves later ones untouched; with no match the method returns null.
        foreach (DocumentProperty docProperty in document.CustomDocumentProperties)
        {
            if (!SignKeys.IsInfoEntry(docProperty.Name))
            {
                continue;
            }

            var metadataSignature = SearchResultCollector.CreatePropertySignature(docProperty);
            // Settings are attached before the signature is wrapped, so the signature handed to
            // MetaInfoEnvelope already carries them.
            settings.AttachTo(metadataSignature);
            result = MetaInfoEnvelope.FromSignature(metadataSignature).ReadMetaInfo();
            break;
        }

        return result;
    }

    /// <summary>
    /// Returns document properties list converted to metadatas.
    /// </summary>
    private SignatureContext GetMetadataDescriptor(Document document, SignatureSettings settings, bool includeCustomMetadatas)
    {
        SignatureContext proposalDescriptor = new SignatureContext();
        MetadataSignatureCollection signatureMetadatas = new MetadataSignatureCollection();

        if (includeCustomMetadatas)
        {
            // Built-in properties are added only when both includeCustomMetadatas and
            // IncludeStandardMetadataSignatures are true.
            if (settings.IncludeStandardMetadataSignatures)
            {
                foreach (DocumentProperty property in document.BuiltInDocumentProperties)
                {
                    var metadataSignature = SearchResultCollector.CreatePropertySignature(property);
                    settings.AttachTo(metadataSignature);
                    proposalDescriptor.GetMetadata().Add(metadataSignature);
                }
            }
        }

        // Each custom property lands in one group: signature entries go to signatureMetadatas
        // whatever the flag, other non-info properties become metadata only when
        // includeCustomMetadatas is true, and info entries are left for LoadLabelAsMetadata. A
        // name passing both checks counts as a signature entry.
        foreach (DocumentProperty property in document.CustomDocumentProperties)
        {
            if (SignKeys.IsSignatureEntry(property.Name))
            {
                SearchResultCollector.AddPropertySignature(signatureMetadatas, property);
            }
            else if (includeCustomMetadatas && !SignKeys.IsInfoEntry(property.Name))
            {
                var metadataSignature = SearchResultCollector.CreatePropertySignature(property);
                settings.AttachTo(metadataSignature);
                proposalDescriptor.GetMetadata().Add(metadataSignature);
            }
        }

        // With no signature entries the descriptor's info is never set.
        if (signatureMetadatas.Count > 0)
        {
            proposalDescriptor.SetInfo(new SignatureInfo(signatureMetadatas));
        }

        return proposalDescriptor;
    }
}
