/*
 * Parses smart-object layer resources. CanLoad reads an 8-byte header and accepts it only when the
 * first big-endian int equals a fixed signature and the second equals GetResourceKey. Load skips
 * those 8 bytes and reads a length. It then reads a key and version, which must be 4, and a
 * descriptor version, which must be 16. Finally it reads the item structures into the resource
 * made by CreateResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal abstract partial class SmartObjectResourceLoader : ILayerResourceLoader
{
	protected SmartObjectResourceLoader()
	{
	}

	public bool CanLoad(StreamContainer container, int resourceType)
	{
		bool flag = false;
		byte[] array = new byte[8];
		// A short read of under 8 bytes leaves the result false.
		if (container.Read(array) == 8)
		{
			int num = ByteReader.ToInt32BigEndian((IList<byte>)array, 0);
			int num2 = ByteReader.ToInt32BigEndian((IList<byte>)array, 4);
			flag = (num == 943868237 && GetResourceKey() == num2);
		}
		return flag;
	}

	public LayerResource Load(StreamContainer container, int resourceType)
	{
		container.Seek(8L, SeekOrigin.Current);
		byte[] data = TextEncodingHolder2.ReadBytes(container, 4L);
		// The length is discarded; only the 4-byte stream advance matters.
		ByteReader.ToInt32BigEndian(data, 0L);
		SmartObjectResource smartObjectResource = CreateResource();
		data = TextEncodingHolder2.ReadBytes(container, 8L);
		// The first 4 of these 8 bytes are checked against an expected key string.
		PlacedResource.VerifyValue(TextEncodingHolder2.ReadBytes(data, 0, 4), StringTable.GetString(1625631403), StringTable.GetString(1625621561));
		smartObjectResource.Version = ByteReader.ToInt32BigEndian((IList<byte>)data, 4);
		PlacedResource.VerifyValue(smartObjectResource.Version, 4, StringTable.GetString(1625621507));
		data = TextEncodingHolder2.ReadBytes(container, 4L);
		smartObjectResource.SetDescriptorVersion(ByteReader.ToInt32BigEndian((IList<byte>)data, 0));
		PlacedResource.VerifyValue(smartObjectResource.GetDescriptorVersion(), 16, StringTable.GetString(1625621704));
		smartObjectResource.Items = OSTypeStructuresRegistry.ReadStructures(container, out string name, out ClassID itemsClassId);
		smartObjectResource.SetItemsName(name);
		smartObjectResource.SetItemsClassId(itemsClassId);
		return smartObjectResource;
	}
}
