/*
 * Loads one layer resource block. CanLoad compares an eight-byte header of two integers. Load
 * reads a size and a version that must be 16, parses the body through xmu, and seeks to the end of
 * the block.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using LayerResource = Aspose.PSD.FileFormats.Psd.Layers.LayerResource;
using LayerResources_PtFlResource = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PtFlResource;
using PsdImageException = Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException;

internal sealed partial class ResourceBlockLoader : ILayerResourceLoader
{
	#region --- Constructors ---
	public ResourceBlockLoader()
	{
	}
	#endregion

	#region Implemented Interfaces

	#region ILayerResourceLoader

	public bool CanLoad(StreamContainer streamContainer, int layerIndex)
	{
		bool canLoad = false;
		byte[] data = new byte[8];
		// A short read of fewer than eight bytes leaves canLoad false.
		if (streamContainer.Read(data) == 8)
		{
			int signature = ByteReader.ReadInt32(data, 0);
			int tag = ByteReader.ReadInt32(data, 4);
			// Both integers must match exactly. This read moves the stream, and Load seeks from
			// the beginning on its own.
			canLoad = signature == 943868237 && 1349797484 == tag;
		}

		return canLoad;
	}

	public LayerResource Load(StreamContainer streamContainer, int layerIndex)
	{
		const int offset = 8;
		streamContainer.Seek(offset, Aspose.PSD.SeekOrigin.Begin);
		int size = ByteReader.ReadInt32(TextEncodingHolder2.ypc(streamContainer, 4L), 0);

		// Any version other than 16 throws PsdImageException before the body is parsed.
		if (16 != ByteReader.ReadInt32(TextEncodingHolder2.ypc(streamContainer, 4L), 0))
		{
			throw new PsdImageException("Descriptor version exception");
		}

		LayerResources_PtFlResource result = xmu(streamContainer);

		// The end is 8 + size + 4, which is just past the size field plus size bytes, whatever xmu
		// read. A size of 100 gives 112.
		streamContainer.Seek(offset + size + 4, Aspose.PSD.SeekOrigin.Begin);

		return result;
	}
	#endregion

	#endregion
}
