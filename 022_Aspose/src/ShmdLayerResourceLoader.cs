/*
 * Layer resource loader whose CanLoad reads an 8-byte header and matches two fixed integers. Load
 * then moves to offset 8, reads a 4-byte length and wraps that many bytes in a ShmdResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class ShmdLayerResourceLoader : ILayerResourceLoader
{
	public ShmdLayerResourceLoader()
	{
	}

	public bool CanLoad(StreamContainer streamContainer, int len)
	{
		bool result = false;
		byte[] header = new byte[8];
		// A short read leaves result false, whatever bytes did arrive.
		if (streamContainer.Read(header) == 8)
		{
			int signature = ByteReader.ReadInt32((IList<byte>)header, 0);
			int key = ByteReader.ReadInt32((IList<byte>)header, 4);
			result = signature == 943868237 && 1936223588 == key;
		}
		return result;
	}

	public LayerResource Load(StreamContainer streamContainer, int len)
	{
		// Seeks from the stream start, so the header is expected at offset 0.
		streamContainer.Seek(8L, SeekOrigin.Begin);
		int len2 = ByteReader.ReadInt32((IList<byte>)TextEncodingHolder2.ReadBytes(streamContainer, 4L), 0);
		// Negative lengths and lengths beyond the remaining bytes throw.
		if (len2 < 0 || len2 > streamContainer.Length - streamContainer.Position)
		{
			throw new ImageDecodeException("Metadata block length is out of range.");
		}
		return new ShmdResource(TextEncodingHolder2.ReadBytes(streamContainer, (long)len2));
	}
}
