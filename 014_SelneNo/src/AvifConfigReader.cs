/*
 * Reads a configuration record from BitReader into a hez built from the render state. The record
 * holds two bytes, a 16-bit count, then count-plus-one colour samples, each with three bytes, its
 * own 16-bit count and a byte payload. Every field is read in stream order, so moving any
 * assignment shifts all later values.
 */
using SelneNo.FileFormats.Avif;

internal sealed class AvifConfigReader : TileDecodingContext
{
	private readonly hez configuration;

	public AvifConfigReader(RenderState state, BitStreamReader3 reader, BitStreamReader streamReader, AvifImage image, CodecContext codec)
		: base(reader, streamReader, image, codec)
	{
		configuration = new hez(state);
	}

	public hez ReadConfiguration()
	{
		configuration.bjvo = checked((byte)BitReader.ReadBits(8));
		configuration.bjvn = checked((byte)BitReader.ReadBits(8));
		configuration.bjvp = checked((short)BitReader.ReadBits(16));
		// The stored count is one less than the number of samples, so bjvp 0 yields one sample.
		// The checked casts throw OverflowException when a 16-bit read exceeds short.MaxValue.
		configuration.bjvq = new ColorSample[checked(configuration.bjvp + 1)];
		for (int i = 0; i <= configuration.bjvp; i = checked(i + 1))
		{
			configuration.bjvq[i] = ReadColorSample();
		}
		return configuration;
	}

	private ColorSample ReadColorSample()
	{
		ColorSample sample = new ColorSample();
		sample.Red = checked((byte)BitReader.ReadBits(8));
		sample.Blue = checked((byte)BitReader.ReadBits(8));
		sample.blxe = checked((byte)BitReader.ReadBits(8));
		sample.Count = checked((short)BitReader.ReadBits(16));
		// The payload is Count+1 bytes, read in 8-bit pieces: Count 2 gives 24 bits, so three
		// bytes.
		int num = checked(8 * (sample.Count + 1));
		System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
		while (num > 0)
		{
			int count = (num >= 8) ? 8 : num;
			list.Add(checked((byte)BitReader.ReadBits(count)));
			num = checked(num - count);
		}
		sample.Data = list.ToArray();
		return sample;
	}
}
