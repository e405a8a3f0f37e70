/*
 * Recognizes a layer resource by an eight-byte header that holds two fixed 32-bit values, then
 * builds an InfxResource from the bytes that follow it. CanLoad consumes those eight bytes. Load
 * seeks to offset 8 itself, so it does not depend on where CanLoad left the stream.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Loads the "infx" layer resource.
/// </summary>
internal sealed class InfxResourceLoader : ILayerResourceLoader
{
	public InfxResourceLoader()
	{
	}

	public bool CanLoad(StreamContainer container, int psdVersion)
	{
		bool canLoad = false;
		byte[] header = new byte[8];
		// A short read leaves canLoad false.
		if (container.Read(header) == 8)
		{
			int signature = ByteReader.ToInt32(header, 0);
			int key = ByteReader.ToInt32(header, 4);
			canLoad = signature == 943868237 && 1768842872 == key;
		}

		return canLoad;
	}

	public LayerResource Load(StreamContainer container, int psdVersion)
	{
		container.Seek(8L, SeekOrigin.Begin);
		// The four bytes after the header are read and their value is not used; the read moves the
		// stream to the four payload bytes.
		ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(container, 4L), 0);
		return new InfxResource(TextEncodingHolder2.ReadBytes(container, 4L));
	}
}
