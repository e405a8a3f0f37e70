/*
 * Reader variant that accepts one signature and key pair and builds link resources from lists of
 * liFD data sources.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LinkResourceFactory : LayerLinkReaderBase
{
	public LinkResourceFactory()
	{
	}

	/// <summary>
	/// Both integers must match exactly; any other pairing is rejected.
	/// </summary>
	internal override bool IsSupportedVersion(int signature, int key)
	{
		return signature == 943868237 && key == 1819175730;
	}

	internal override LinkDataSource CreateLinkDataSource(LinkDataSourceType type, int chunkId, Guid guid, string name, string type2, string filename)
	{
		// Only the liFD type is accepted; every other type throws PsdImageArgumentException.
		if (type != LinkDataSourceType.liFD)
		{
			throw new PsdImageArgumentException(StringTable.DecodeString(2109657509));
		}
		return new LiFdDataSource(chunkId, guid, name, type2, filename);
	}

	internal override LinkResource CreateEmptyLinkResource()
	{
		// The empty resource is built with a null list.
		return new Lnk2Resource((LinkDataSource[])null);
	}

	internal override LinkResource CreateLinkResource(LinkDataSource[] dataSrcList)
	{
		return new Lnk2Resource(dataSrcList);
	}
}
