/*
 * Recognizes and reads a key-tagged alias structure. CanLoad tests the stream for the fixed key.
 * Load reads that key, then a 4-byte length, then that many bytes, which become the structure's
 * payload.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
internal sealed class AliasStructureLoader : ResourceLoaderBase
{
	public AliasStructureLoader()
	{
	}

	public override bool CanLoad(StreamContainer streamContainer)
	{
		return ResourceLoaderBase.ReadKey(streamContainer, 1634494835);
	}

	public override OSTypeStructure Load(StreamContainer streamContainer)
	{
		byte[] buffer;
		AliasStructure aliasStructure = new AliasStructure(ResourceLoaderBase.ReadKey(streamContainer, typeof(AliasStructure), 1634494835));
		buffer = TextEncodingHolder2.ReadBytes(streamContainer, 4L);
		int len = ByteReader.ReadInt32((IList<byte>)buffer, 0);
		// Negative lengths and lengths past the remaining bytes throw. For example, a length of
		// 200 with 100 bytes left fails before any allocation.
		if (len < 0 || len > streamContainer.Length - streamContainer.Position)
		{
			throw new ImageDecodeException("Alias data length is out of range.");
		}
		buffer = TextEncodingHolder2.ReadBytes(streamContainer, (long)len);
		aliasStructure.Payload = buffer;
		return aliasStructure;
	}
}
