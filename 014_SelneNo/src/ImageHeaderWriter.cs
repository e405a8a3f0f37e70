/*
 * Writes an animation header chunk and frame chunks to a seekable stream. WriteHeader writes a
 * tag, a size of 6, a four-byte value and a two-byte loop count. WriteImageData skips a 24-byte
 * gap and encodes the layer there, using TileEncoder when lossless and BlockEncoder otherwise. It
 * then seeks back to fill the gap with a frame header holding the measured size, and returns to
 * the end so later writes append.
 */
using System.IO;

internal sealed class ImageHeaderWriter
{
	private readonly Stream stream;

	public ImageHeaderWriter(Stream stream)
	{
		this.stream = stream;
	}

	public void WriteHeader(WebpFileInfo file)
	{
		// A chunk size of 6 covers the payload that follows: 4 bytes from GetFrameOffsetY plus 2
		// bytes of loop count.
		this.stream.Write(BinaryHelpers2.ToBigEndianBytes(1095649613), 0, 4);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(6), 0, 4);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(file.GetFrameOffsetY()), 0, 4);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(file.GetAnimLoopCount()), 0, 2);
	}

	public void WriteImageData(LayerState layer, WebpFileInfo file)
	{
		long position = this.stream.Position;
		// 24 bytes is the frame header size: a 4-byte tag, a 4-byte size, five 3-byte fields and
		// one flag byte.
		this.stream.Seek(24L, SeekOrigin.Current);
		long position2 = this.stream.Position;
		if (file.IsLossless())
		{
			EncoderOptions2 options = new EncoderOptions2(FillMode3.Default);
			options.Lossless = true;
			options.Scale = file.GetEffectiveQuality(true);
			using (TileEncoder tileEncoder = new TileEncoder(this.stream, options, layer.Codec))
			{
				tileEncoder.Start(layer, layer.Width, layer.Height);
			}
		}
		else
		{
			using (BlockEncoder blockEncoder = new BlockEncoder(this.stream, file.GetEffectiveQuality(false), layer.Codec))
			{
				blockEncoder.Encode(layer.GetPixels(), layer.Width, layer.Height, false);
			}
		}
		long position3 = this.stream.Position;
		this.stream.Position = position;
		// Only the encoded bytes are measured; the header adds 16 for its own fields after the
		// size.
		this.WriteFrameHeader(layer, (int)(position3 - position2));
		this.stream.Position = position3;
	}

	private void WriteFrameHeader(LayerState layer, int dataSize)
	{
		this.stream.Write(BinaryHelpers2.ToBigEndianBytes(1095650630), 0, 4);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(dataSize + 16), 0, 4);
		// Offsets are stored halved, so an odd offset loses its low bit, and width and height are
		// stored minus one. Each field keeps only the low 3 bytes of the little-endian value.
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(layer.OffsetX / 2), 0, 3);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(layer.OffsetY / 2), 0, 3);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(layer.Width - 1), 0, 3);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(layer.Height - 1), 0, 3);
		this.stream.Write(BinaryHelpers2.ToLittleEndianBytes(layer.FrameDelay), 0, 3);
		// Bit 0 is set when ClearsBeforeDraw, and bit 1 is set when UsesAlphaBlending is false;
		// clearing with blending gives 1.
		int flags = (layer.ClearsBeforeDraw ? 1 : 0) + ((!layer.UsesAlphaBlending ? 1 : 0) << 1);
		this.stream.WriteByte((byte)flags);
	}
}
