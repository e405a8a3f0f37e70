using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

/// <summary>
/// Builds signature information for a spreadsheet workbook from its document properties; any other
/// document yields an empty SignatureInfo. Custom properties marked as signature entries come
/// first. Failing those, the first info entry is parsed, and an empty SignatureInfo is the last
/// fallback, so the result is never null. When metadata is requested, the built-in properties (if
/// the settings allow) and the remaining custom properties become metadata signatures appended to
/// the result.
/// </summary>
internal sealed class MetadataExtractor : TypeCache<MetadataExtractor>, ISignatureFactory
{
    public SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool includeMetadata)
    {
        Workbook workbook = operation.GetDocument().GetNativeDocument() as Workbook;
        SignatureInfo info = null;
        if (workbook != null)
        {
            SignatureContext context = CollectSignatures(workbook, settings, includeMetadata);
            info = context.GetInfo();
            if (info == null)
            {
                info = ReadMetaInfo(workbook, settings);
            }
            if (info == null)
            {
                info = new SignatureInfo();
            }
            if (includeMetadata && context != null)
            {
                // A null metadata list gives a null count, and a null int? compared with > 0 is
                // false, so both a missing list and an empty list skip the append.
                int? num = context.GetMetadata()?.Count;
                if (num > 0)
                {
                    // Creates the list only when absent, so any metadata signatures already in
                    // info are kept ahead of the new ones.
                    info.SetMetadataSignatures(info.GetMetadataSignatures() ?? new List<MetadataSignature>());
                    info.GetMetadataSignatures().AddRange(context.GetMetadata());
                }
            }
        }
        if (info == null)
        {
            info = new SignatureInfo();
        }
        return info;
    }

    private SignatureInfo ReadMetaInfo(Workbook workbook, SignatureSettings settings)
    {
        SignatureInfo info = null;
        // Stops at the first custom property that SignKeys treats as an info entry; returns null
        // when no such property exists.
        foreach (Aspose.Cells.Properties.DocumentProperty item in workbook.CustomDocumentProperties)
        {
            if (!SignKeys.IsInfoEntry(item.Name))
            {
                continue;
            }
            SpreadsheetMetadataSignature signature = MetadataSearcher2.CreateSignatureFromProperty(item);
            settings.AttachTo(signature);
            info = MetaInfoEnvelope.FromSignature(signature).ReadMetaInfo();
            break;
        }
        return info;
    }

    private SignatureContext CollectSignatures(Workbook workbook, SignatureSettings settings, bool includeMetadata)
    {
        SignatureContext context = new SignatureContext();
        MetadataSignatureCollection metadataSignatureCollection = new MetadataSignatureCollection();
        if (includeMetadata && settings.IncludeStandardMetadataSignatures)
        {
            foreach (Aspose.Cells.Properties.DocumentProperty item in workbook.BuiltInDocumentProperties)
            {
                SpreadsheetMetadataSignature spreadsheetMetadataSignature = MetadataSearcher2.CreateSignatureFromProperty(item);
                settings.AttachTo(spreadsheetMetadataSignature);
                context.GetMetadata().Add(spreadsheetMetadataSignature);
            }
        }
        // Each custom property goes one way only: signature entries feed the collection, info
        // entries are skipped here because ReadMetaInfo reads them, and the rest become metadata
        // only when requested.
        foreach (Aspose.Cells.Properties.DocumentProperty item2 in workbook.CustomDocumentProperties)
        {
            if (SignKeys.IsSignatureEntry(item2.Name))
            {
                MetadataSearcher2.AddProperty(metadataSignatureCollection, item2);
            }
            else if (includeMetadata && !SignKeys.IsInfoEntry(item2.Name))
            {
                SpreadsheetMetadataSignature spreadsheetMetadataSignature2 = MetadataSearcher2.CreateSignatureFromProperty(item2);
                settings.AttachTo(spreadsheetMetadataSignature2);
                context.GetMetadata().Add(spreadsheetMetadataSignature2);
            }
        }
        // Info is set only when a signature entry was found, so a null GetInfo sends
        // CreateSignature on to its fallbacks.
        if (metadataSignatureCollection.Count > 0)
        {
            context.SetInfo(new SignatureInfo(metadataSignatureCollection));
        }
        return context;
    }
}
