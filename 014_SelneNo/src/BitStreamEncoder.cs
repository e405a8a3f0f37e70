/*
 * Extends an AVIF block reader with a BitStream2 writer built from the given state. EncodeBlock
 * first writes the frame-state output and aligns the reader to a byte boundary. It then spends the
 * remaining size budget on tile data and returns the same writer that GetBitWriter exposes.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Avif;

internal sealed class BitStreamEncoder : AvifBlockReader
{
	private readonly Dictionary<int, short> imageFormat;
	private readonly BitStream2 bitWriter;

	public BitStreamEncoder(InstanceState state, BitStreamReader reader, BitReader4 bitReader, AvifImage image, BlockDecoder2 blockDecoder,
		Dictionary<int, short> format) : base(reader, bitReader, image, blockDecoder)
	{
		imageFormat = format;
		bitWriter = new BitStream2(state);
	}

	public BitStream2 GetBitWriter()
	{
		return bitWriter;
	}

	public BitStream2 EncodeBlock(int maxBlockSize)
	{
		int startPosition = (int)ccsy.GetBitPosition();
		AvifFrameDecoder frameDecoder = new AvifFrameDecoder(bitWriter, ccta, Image, Context, Context.djda(), imageFormat, ccsy);
		bitWriter.aodn(frameDecoder.DecodeFrameState());
		AlignToByte();
		// This is the number of header bytes read since startPosition, which the earlier alignment
		// makes a whole number. For example, 24 bits read gives 3, so the tiles get maxBlockSize
		// minus 3.
		int prefixSize = ((int)ccsy.GetBitPosition() - startPosition) / 8;
		maxBlockSize -= prefixSize;
		AvifTileDecoder tileDecoder = new AvifTileDecoder(new InstanceState(), Image, ccta, ccsy, Context);
		bitWriter.aodo().Add(tileDecoder.DecodeTiles(maxBlockSize));
		return bitWriter;
	}
}
