/// <summary>
/// Decodes delta-coded three-byte Lab samples. Each byte is added modulo 256 to a running L, a or b
/// value, which is kept in fields across calls and zeroed by BeginRun. WriteRow turns each result
/// into an ARGB pixel, while WriteBytes only advances the running values.
/// </summary>
internal sealed class ChannelAccumulator : LabToArgbConverter
{
	private byte lastL;
	private byte lastA;
	private byte lastB;

	public ChannelAccumulator(int width, int height, int depth, BlockRegion bounds) : base(width, height, depth, bounds)
	{
	}

	protected override void WriteRow(object destination, ref int index, byte[] data, int offset, int length, int count)
	{
		var pixels = (int[])destination;
		var l = lastL;
		var a = lastA;
		var b = lastB;
		for (int i = 0; i < count; i++)
		{
			l = (byte)(data[offset] + l);
			// Rescales the accumulated 0–255 lightness to 0–100 with rounding, so 15 becomes
			// (byte)(0.5 + 5.88) = 6, which stays positive once reinterpreted as signed.
			var scaledL = (byte)(0.5 + 100.0 * l / 255);
			a = (byte)(data[offset + 1] + a);
			b = (byte)(data[offset + 2] + b);
			var signed = new sbyte[3];
			System.Buffer.BlockCopy(new byte[] {scaledL, a, b}, 0, signed, 0, 3);
			int argb = ConvertLabToArgb(signed[0], signed[1], signed[2]);
			pixels[index++] = argb;
			offset += bytesPerSample;
		}

		lastL = l;
		lastA = a;
		lastB = b;
	}

	protected override void BeginRun()
	{
		lastL = 0;
		lastA = 0;
		lastB = 0;
	}

	protected override void WriteBytes(byte[] data, int offset, int length, int count)
	{
		var l = lastL;
		var a = lastA;
		var b = lastB;
		for (int i = 0; i < count; i++)
		{
			l = (byte)(data[offset] + l);
			a = (byte)(data[offset + 1] + a);
			b = (byte)(data[offset + 2] + b);
			offset += bytesPerSample;
		}

		lastL = (byte)l;
		lastA = (byte)a;
		lastB = (byte)b;
	}
}
