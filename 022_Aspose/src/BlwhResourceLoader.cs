/*
 * Recognises a layer resource by two fixed big-endian values at the start of the container and
 * parses it into a BlwhResource. CanLoad only checks that signature, and Load reads from absolute
 * offsets, so Load does not depend on where CanLoad left the stream.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class BlwhResourceLoader : ILayerResourceLoader
{
	public BlwhResourceLoader()
	{
	}

	public bool CanLoad(StreamContainer container, int resourceId)
	{
		bool result = false;
		byte[] array = new byte[8];
		// A short read of fewer than eight bytes yields false rather than an exception.
		if (container.Read(array) == 8)
		{
			int num = BigEndianConverter.ReadInt32(array, 0);
			int num2 = BigEndianConverter.ReadInt32(array, 4);
			result = num == 943868237 && 1651275624 == num2;
		}
		return result;
	}

	public LayerResource Load(StreamContainer container, int resourceId)
	{
		container.Seek(8L, SeekOrigin.Begin);
		byte[] array = PsdStringIO.ReadBytes(container, 4L);
		int num = BigEndianConverter.ReadInt32(array, 0);
		long position = container.Position;
		byte[] array2 = PsdStringIO.ReadBytes(container, (long)num);
		// Rewinds to the start of the block just read: its first four bytes are the item length,
		// which must be 16.
		container.Seek(12L, SeekOrigin.Begin);
		array = PsdStringIO.ReadBytes(container, 4L);
		int num2 = BigEndianConverter.ReadInt32(array, 0);
		if (num2 != 16)
		{
			throw new PsdImageException($"Invalid OS Type Structures Item length: {num2} bytes.");
		}
		OSTypeStructure[] array3 = OSTypeStructuresRegistry.amxy(container, out string _, out ClassID _);
		BlwhResource blwhResource = new BlwhResource();
		OSTypeStructure[] array4 = array3;
		foreach (OSTypeStructure item in array4)
		{
			blwhResource.amql(item);
		}
		// Position here is 12, so the container ends just past the declared block, whatever amxy
		// consumed.
		container.Seek(position + array2.Length, SeekOrigin.Begin);
		return blwhResource;
	}
}
