/*
 * Recognizes and reads one kind of layer resource. CanLoad consumes eight bytes and accepts only
 * if both big-endian ints equal fixed constants; a short read gives false. Load seeks to absolute
 * offset 8, so it expects the resource to begin at stream position 0.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LclrResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer s, int resourceSize)
	{
		bool result = false;
		byte[] array = new byte[8];
		if (s.Read(array) == 8)
		{
			int num = BigEndianConverter.ReadInt32(array, 0);
			int num2 = BigEndianConverter.ReadInt32(array, 4);
			result = num == 0x386B384D && 1818455154 == num2;
		}
		return result;
	}

	public LayerResource Load(StreamContainer s, int resourceSize)
	{
		s.Seek(8L, SeekOrigin.Begin);
		byte[] data = PsdStringIO.ReadBytes(s, 4L);
		int num = BigEndianConverter.ReadInt32(data, 0);
		// A negative length, or one larger than resourceSize, is rejected before any payload is
		// read.
		if (num < 0 || num > resourceSize)
		{
			throw new ImageDecodeException("Invalid lclr resource data length.");
		}
		LclrResource result = new LclrResource(PsdStringIO.ReadBytes(s, num));
		return result;
	}
}
