/*
 * Reads and writes a GIF data sub-block framed by a size byte and a zero terminator. Reading
 * accepts only a block of size 3 whose first data byte is 1.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class GifBlockCodec : DataBlockCodecBase
{
	public byte[] ReadDataBlock(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312670904));
		}
		long position = stream.Position;
		int blockSize = stream.ReadByte();
		byte[] block = new byte[blockSize + 1];
		if (blockSize != 3)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312670799));
		}
		if (stream.ReadByte() != 1)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312670729));
		}
		byte[] value = new byte[2];
		stream.Read(value, 0, value.Length);
		// The stream is rewound to the size byte, so the returned 4-byte array begins with the
		// size 3, followed by the three data bytes.
		stream.Seek(position, SeekOrigin.Begin);
		stream.Read(block, 0, block.Length);
		if (stream.ReadByte() != 0)
		{
			throw new GifImageException(StringDecoder.DecodeString(312671711));
		}
		return block;
	}

	public void WriteDataBlock(byte[] data, System.IO.Stream stream)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312671669));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312671560));
		}
		stream.Write(data, 0, data.Length);
		// This zero byte is the terminator ReadDataBlock checks for after the block.
		stream.WriteByte((byte)0);
	}
}
