/*
 * Recognises a layer resource by two fixed big-endian 32-bit values in its first eight bytes. It
 * loads the resource's 16-bit level count into a PostResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class PostResourceLoader : ILayerResourceLoader 
{
	
	public PostResourceLoader()
	{
	}
	
	public bool CanLoad(StreamContainer container, int length)
	{
		bool canLoad = false;
		byte[] header = new byte[8];
		if (container.Read(header) == 8)
		{
			int signature = BigEndianConverter.ReadInt32((IList<byte>) header, 0);
			int key = BigEndianConverter.ReadInt32((IList<byte>) header, 4);
			canLoad = signature == 943868237 && 1886352244 == key;
		}
		return canLoad;
	}
	
	public LayerResource Load(StreamContainer container, int length)
	{
		byte offset = 8;
		// Load seeks to an absolute position, so it does not depend on the eight bytes CanLoad
		// already read.
		container.Seek(offset, SeekOrigin.Begin);
		PostResource resource;
		byte[] lengthBytes = PsdStringIO.ReadBytes(container, 4L);
		int dataLength = BigEndianConverter.ReadInt32((IList<byte>) lengthBytes, 0);
		byte[] levelBytes = PsdStringIO.ReadBytes(container, 2L);
		short levels = BigEndianConverter.ReadInt16(levelBytes, 0);
		resource = new PostResource();
		resource.Levels = levels;
		// Skips to the end of the data block using its stored length, whatever was read: a length
		// of 10 lands at offset 22.
		container.Seek(offset + 4 + dataLength, SeekOrigin.Begin);
		return resource;
	}
}
