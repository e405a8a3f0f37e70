/*
 * Layer resource reader for linked-layer data. It accepts one exact signature and key pair, builds
 * PsdLinkDataResource items and wraps them in LinkedDataResource containers.
 */
using System;

[LabelAttribute]
internal sealed class LinkedLayerFactory : LayerResourceReader
{
    public LinkedLayerFactory()
    {
    }

    internal override bool IsSupportedVersion(int signature, int key)
    {
        // Both values must match; no other combination is reported as supported.
        return signature == 943868237 && 1819175730 == key;
    }

    internal override LinkedLayerData CreateLinkData(
      SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType sourceType,
      int version,
      Guid uniqueId,
      string fileName,
      string fileType,
      string fileCreator)
    {
        // Only the liFD source type is accepted; any other throws PsdFormatException2.
        if (sourceType != SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType.liFD)
            throw new PsdFormatException2(StringTable.GetString(1522743333));
        return (LinkedLayerData)new PsdLinkDataResource(version, uniqueId, fileName, fileType, fileCreator);
    }

    /// <summary>
    /// The empty resource is created with a null item array, not an empty one.
    /// </summary>
    internal override LinkedLayerResourceBase CreateEmpty() => (LinkedLayerResourceBase)new LinkedDataResource((LinkedLayerData[])null);

    internal override LinkedLayerResourceBase CreateFromItems(LinkedLayerData[] items) => (LinkedLayerResourceBase)new LinkedDataResource(items);
}
