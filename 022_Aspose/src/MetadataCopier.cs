/*
 * Copies ICC profile data and ICC profile nodes onto a TIFF loader, each only when the target
 * implements the matching interface.
 */
using Aspose.PSD.FileFormats.Tiff;

internal static class MetadataCopier
{
    internal static 
    void MergeEntryData(TiffLoaderBase target, TiffLoaderBase source, byte[] iccProfile, TiffDataType[] iccProfileNodes)
    {
        var targetInterfaceICC = target as IBinaryMetadata;
        if (targetInterfaceICC != null)
        {
            // An explicit argument wins over the source's data; if both are null, the target is
            // set to null.
            var iccProfileData = iccProfile ?? ((source is IBinaryMetadata) ? ((IBinaryMetadata)source).GetIccProfileData() : null);
            targetInterfaceICC.SetIccProfileData(iccProfileData);
        }

        var targetInterfaceICCNodes = target as ITiffMetadata;
        if (targetInterfaceICCNodes != null)
        {
            var iccProfileDataNodes = iccProfileNodes ?? ((source is ITiffMetadata) ? ((ITiffMetadata)source).GetIccProfileNodes() : null);
            targetInterfaceICCNodes.SetIccProfileNodes(iccProfileDataNodes);
        }
    }
}
