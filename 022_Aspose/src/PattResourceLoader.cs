/*
 * Recognises a Patt resource block by its first eight bytes and parses it into a PattResource.
 * CanLoad compares a leading signature and key with fixed constants. Load then reads an id and a
 * total length, and collects length-prefixed items until that length is used up or an item length
 * is out of range.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed partial class PattResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer stream, int size)
	{
		bool result = false;
		byte[] array = new byte[8];
		// A stream with fewer than eight readable bytes gives false instead of throwing.
		bool isRead = stream.Read(array) == 8;
		if (isRead)
		{
			int signature = ByteReader.ReadInt32(array, 0);
			int key = ByteReader.ReadInt32(array, 4);
			result = (signature == 943868237 && (key == 1348564084 || key == 1348564018 || key == 1348564019));
		}
		return result;
	}

	public LayerResource Load(StreamContainer stream, int size)
	{
		// Seeks by absolute position past the signature, so the block must start at offset 0 of
		// this stream.
		stream.Seek(4L, SeekOrigin.Begin);
		int uniqueId = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
		int length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
		long end = stream.Position + (long)length;
		List<PattResourceData> list = new List<PattResourceData>();
		while (stream.Position < end)
		{
			long position = stream.Position;
			int itemLength = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
			// A negative length, or one that runs past the declared end or the stream's end, stops
			// the loop and keeps the items already read.
			if (itemLength < 0 || (long)itemLength > end - stream.Position || (long)itemLength > stream.Length - stream.Position)
			{
				break;
			}
			PattResourceData item = rwy(new ByteBuffer(TextEncodingHolder2.ypc(stream, (long)itemLength)));
			list.Add(item);
			BlockLengthHelper.lov(stream, position);
		}
		return new PattResource(uniqueId, list.ToArray());
	}
}
