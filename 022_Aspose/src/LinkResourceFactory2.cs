/*
 * Link-layer reader that accepts one exact signature and key pair. It builds Lnk3Resource objects,
 * whose data sources must be of the liFD type.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LinkResourceFactory2 : LayerLinkReaderBase
{
    public LinkResourceFactory2() { }
    /// <summary>
    /// Both values must match exactly; any other signature or key is reported as unsupported.
    /// </summary>
    internal override bool IsSupportedVersion(int signature, int key) { return signature == 0x3842494D && 0x6C6E6B33 == key; }
    /// <summary>
    /// Only liFD is accepted; any other type throws PsdImageArgumentException before an object is
    /// created. The remaining arguments pass unchanged to LiFdDataSource.
    /// </summary>
    internal override LinkDataSource CreateLinkDataSource(LinkDataSourceType type, int version, System.Guid uniqueId, string originalFileName, string fileType, string fileCreator)
    {
        if (type != LinkDataSourceType.liFD)
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109657571));
        }
        return new LiFdDataSource(version, uniqueId, originalFileName, fileType, fileCreator);
    }
    /// <summary>
    /// Passes null, not an empty array, as the data sources.
    /// </summary>
    internal override LinkResource CreateEmptyLinkResource()
    {
        return new Lnk3Resource(null);
    }
    internal override LinkResource CreateLinkResource(LinkDataSource[] dataSources)
    {
        return new Lnk3Resource(dataSources);
    }
}
