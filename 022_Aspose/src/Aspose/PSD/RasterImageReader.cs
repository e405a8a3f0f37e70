/*
 * Reads raster channel data that follows a table of per-row counts. The constructor sets the width
 * of each count entry from a header value and sizes the table from the layout. ReadScanline passes
 * each request to the ChannelTile for its channel, which begins past that table at its own data
 * offset and tracks its own position and row.
 */
namespace Aspose.PSD
{
	internal sealed partial class RasterImageReader : PsdRasterImageLoader
	{
		private readonly long endOffset;
		private readonly int countTableLength;
		private byte[] buffer;
		private int bufferPosition;
		private int bufferLength;
		private RasterImageReader.ChannelTile[] channelTiles;
		private int bytesPerCount;
		public override long EndOffset()
		{
			return this.endOffset;
		}
		internal RasterImageReader(Aspose.PSD.StreamContainer stream, long offset, PsdHeader2 header, IRasterBlockWriter writer, Aspose.PSD.Sources.StreamSource source, Aspose.PSD.Sources.StreamSource maskSource, Aspose.PSD.LoadOptions options) : base(stream, offset, header, writer, source, maskSource, options)
		{
			// Header value 1 means 2-byte count entries and 2 means 4-byte entries; any other
			// value throws PsdImageException.
			switch (header.Clone())
			{
				case 1:
					this.bytesPerCount = 2;
					break;
				case 2:
					this.bytesPerCount = 4;
					break;
				default:
					throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109606763));
			}
			// There is one entry per row per channel, so height 100 with 3 channels and 2-byte
			// entries gives 100 * 3 * 2 = 600 bytes.
			this.countTableLength = this.Layout().Height() * this.Layout().ChannelCount() * this.bytesPerCount;
		}
		protected override void ReadScanline(Aspose.PSD.Point start, Aspose.PSD.Point end, int channel, ChunkedByteArray target, long position, out long bytesRead, out long nextPosition)
		{
			this.channelTiles[channel].maj(start, end, target, position, out bytesRead, out nextPosition);
		}
		private sealed partial class ChannelTile
		{
			private readonly RasterImageReader owner;
			private readonly int rowCount;
			private readonly long startOffset;
			private readonly int channel;
			private long position;
			private int currentRow;
			private RleDecodingStream decoder;
			private int rowStart;
			private int rowEnd;
			public ChannelTile(RasterImageReader reader, int dataOffset, int channelIndex, int rows, int firstRow)
			{
				this.rowCount = rows;
				this.channel = channelIndex;
				this.owner = reader;
				// Long arithmetic keeps the sum from overflowing int; for example, base 1000 +
				// table 600 + offset 50 = 1650.
				this.startOffset = reader.BaseOffset() + (long)this.owner.countTableLength + (long)dataOffset;
				this.position = this.startOffset;
				this.currentRow = firstRow;
			}
		}
	}
}
