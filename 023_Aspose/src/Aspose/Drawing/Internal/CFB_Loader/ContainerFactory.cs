/*
 * Reads a chunk table header from the buffer, then reads as many data chunks as its count gives,
 * in order, and returns them wrapped in a ChunkSequence.
 */
using System.Collections.Generic;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.CFB_Loader
{
	internal sealed class ContainerFactory : Document
	{
		public ContainerFactory() : base()
		{
		}
		public ImageBase CreateContainer(ByteBuffer buffer, DecodeOptions3 options)
		{
			ChunkTableHeader header = ChunkTableHeader.Read(buffer);
			List<DataChunk> chunks = new List<DataChunk>();
			for (int i = 0; i < header.GetCount(); i++)
			{
				chunks.Add(DataChunk.Read(buffer));
			}
			return new ChunkSequence(chunks.ToArray());
		}
	}

}
