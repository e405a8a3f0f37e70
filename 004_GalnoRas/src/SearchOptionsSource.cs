/*
 * Builds a SignatureInfo for a presentation from its document properties. CreateSignature first
 * scans the custom properties for signature entries through LoadMetadataSignatures. If none are
 * found, it falls back to the first info entry through LoadMetadata, and failing that it returns
 * an empty SignatureInfo. When other metadata is requested, the standard document properties are
 * appended to the result's document properties, followed by the custom properties that are neither
 * signature nor info entries. Settings are attached to each metadata signature created here.
 */
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Presentation metadata loader
/// </summary>
internal sealed class SearchOptionsSource : TypeCache<SearchOptionsSource>, ISignatureFactory
{
    public SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool loadOtherMetadata)
    {
        // Anything that is not a Presentation skips all loading and ends in an empty
        // SignatureInfo.
        Presentation instance = operation.GetDocument().GetRealInstance() as Presentation;
        SignatureInfo result = null;

        if (instance != null)
        {
            SignatureContext context = this.LoadMetadataSignatures(instance, settings, loadOtherMetadata);
            result = context.GetInfo();
            // Signature entries take precedence; the info-entry path runs only when no signature
            // entry was found.
            if (context.GetInfo() == null)
            {
                result = this.LoadMetadata(instance, settings);
            }
            if (result == null)
            {
                result = new SignatureInfo();
            }
            // Extra metadata is appended after whatever signatures were loaded, creating the
            // document properties list if the result has none; an empty metadata list adds
            // nothing.
            if (loadOtherMetadata && context != null)
            {
                // Null propagation gives a null count when GetMetadata returns null, and a null
                // int? compares false against 0, so the block is skipped.
                int? metadataCount = context.GetMetadata()?.Count;
                if (metadataCount > 0)
                {
                    result.SetDocumentProperties(result.GetDocumentProperties() ?? new List<MetadataSignature>());
                    result.GetDocumentProperties().AddRange(context.GetMetadata());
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
    /// Loads presentation metadata signature
    /// </summary>
    /// <param name="presentation"><see cref="Presentation" />.</param>
    /// <param name="settings">Signature settings.</param>
    /// <returns>Signature info.</returns>
    private SignatureInfo LoadMetadata(Presentation presentation, SignatureSettings settings)
    {
        // Properties are visited in index order and the first info entry wins; later info entries
        // are ignored.
        int customPropertyCount = presentation.DocumentProperties.CountOfCustomProperties;

        for (int index = 0; index < customPropertyCount; index++)
        {
            string custonPropertyName = presentation.DocumentProperties.GetCustomPropertyName(index);

            if (SignKeys.IsInfoEntry(custonPropertyName))
            {
                PresentationMetadataSignature metadataProperty = MetadataSearcher.CreateSignature(presentation, custonPropertyName);
                settings.AttachTo(metadataProperty);

                // Settings are attached before reading, and the returned SignatureInfo is whatever
                // ReadMetaInfo yields for that single entry.
                return MetaInfoEnvelope.FromSignature(metadataProperty).ReadMetaInfo();
            }
        }

        return null;
    }

    /// <summary>
    /// Loads presentation metadata signatures
    /// </summary>
    /// <param name="presentation"><see cref="Presentation" />.</param>
    /// <param name="settings">Signature settings.</param>
    /// <param name="loadOtherMetadata">If set to <c>false</c> other (non-signature) metadata properties won't be loaded.</param>
    /// <returns>Loaded signature context.</returns>
    private SignatureContext LoadMetadataSignatures(Presentation presentation, SignatureSettings settings, bool loadOtherMetadata)
    {
        SignatureContext result = new SignatureContext();

        // Signature entries gather here and become the context's info only if at least one was
        // added, so a context without signature entries has no info and triggers the fallback in
        // CreateSignature.
        MetadataSignatureCollection signatures = new MetadataSignatureCollection();
        if (loadOtherMetadata && settings.IncludeStandardMetadataSignatures)
        {
            // Standard properties go into the metadata list before any custom property, so they
            // come first in the result's document properties.
            LoadStandardMetadataSignatures(result.GetMetadata(), presentation, settings);
        }

        int customPropertyCount = presentation.DocumentProperties.CountOfCustomProperties;
        for (int index = 0; index < customPropertyCount; index++)
        {
            string custonPropertyName = presentation.DocumentProperties.GetCustomPropertyName(index);

            if (SignKeys.IsSignatureEntry(custonPropertyName))
            {
                // Signature entries are never added to the metadata list, whatever the value of
                // loadOtherMetadata.
                MetadataSearcher.AddSignatureIfMissing(signatures, presentation, custonPropertyName);
            }
            else if (loadOtherMetadata && !SignKeys.IsInfoEntry(custonPropertyName))
            {
                // Reached only when other metadata is wanted and the name is not an info entry, so
                // info entries are left to LoadMetadata and never listed as plain metadata.
                PresentationMetadataSignature metadataProperty = MetadataSearcher.CreateSignature(presentation, custonPropertyName);
                settings.AttachTo(metadataProperty);
                result.GetMetadata().Add(metadataProperty);
            }
        }

        if (signatures.Count > 0)
        {
            result.SetInfo(new SignatureInfo(signatures));
        }

        return result;
    }

    private void LoadStandardMetadataSignatures(List<global::GalnoRas.Signature.Domain.MetadataSignature> signatures, Presentation presentation, global::GalnoRas.Signature.SignatureSettings settings)
    {
        AppendStandardMetadataSignature(signatures, settings, "ApplicationTemplate", presentation.DocumentProperties.ApplicationTemplate);
        AppendStandardMetadataSignature(signatures, settings, "AppVersion", presentation.DocumentProperties.AppVersion);
        AppendStandardMetadataSignature(signatures, settings, "Author", presentation.DocumentProperties.Author);
        AppendStandardMetadataSignature(signatures, settings, "Category", presentation.DocumentProperties.Category);
        AppendStandardMetadataSignature(signatures, settings, "Comments", presentation.DocumentProperties.Comments);
        AppendStandardMetadataSignature(signatures, settings, "Company", presentation.DocumentProperties.Company);
        AppendStandardMetadataSignature(signatures, settings, "ContentStatus", presentation.DocumentProperties.ContentStatus);
        AppendStandardMetadataSignature(signatures, settings, "ContentType", presentation.DocumentProperties.ContentType);
        AppendStandardMetadataSignature(signatures, settings, "CreatedTime", presentation.DocumentProperties.CreatedTime);
        AppendStandardMetadataSignature(signatures, settings, "HyperlinkBase", presentation.DocumentProperties.HyperlinkBase);
        AppendStandardMetadataSignature(signatures, settings, "Keywords", presentation.DocumentProperties.Keywords);
        AppendStandardMetadataSignature(signatures, settings, "LastPrinted", presentation.DocumentProperties.LastPrinted);
        AppendStandardMetadataSignature(signatures, settings, "LastSavedBy", presentation.DocumentProperties.LastSavedBy);
        AppendStandardMetadataSignature(signatures, settings, "LastSavedTime", presentation.DocumentProperties.LastSavedTime);
        AppendStandardMetadataSignature(signatures, settings, "Manager", presentation.DocumentProperties.Manager);
        AppendStandardMetadataSignature(signatures, settings, "NameOfApplication", presentation.DocumentProperties.NameOfApplication);
        AppendStandardMetadataSignature(signatures, settings, "PresentationFormat", presentation.DocumentProperties.PresentationFormat);
        AppendStandardMetadataSignature(signatures, settings, "RevisionNumber", presentation.DocumentProperties.RevisionNumber);
        AppendStandardMetadataSignature(signatures, settings, "SharedDoc", presentation.DocumentProperties.SharedDoc);
        AppendStandardMetadataSignature(signatures, settings, "Subject", presentation.DocumentProperties.Subject);
        AppendStandardMetadataSignature(signatures, settings, "Title", presentation.DocumentProperties.Title);
        // TotalEditingTime is passed as its TotalSeconds, a double, so 90 minutes becomes 5400;
        // being a boxed double, it is never null.
        AppendStandardMetadataSignature(signatures, settings, "TotalEditingTime", presentation.DocumentProperties.TotalEditingTime.TotalSeconds);
    }

    private void AppendStandardMetadataSignature(List<MetadataSignature> signatures, SignatureSettings settings, string name, object value)
    {
        // Null values are skipped, as are empty names and names already in the list; the duplicate
        // check looks only at the MetadataKey of entries already added, so the first entry with a
        // given key wins.
        if (value != null)
        {
            if (!String.IsNullOrEmpty(name) && !signatures.Any(s => s.MetadataKey == name))
            {
                PresentationMetadataSignature metadataSignature = new PresentationMetadataSignature(name, value);
                settings.AttachTo(metadataSignature);
                signatures.Add(metadataSignature);
            }
        }
    }
}
