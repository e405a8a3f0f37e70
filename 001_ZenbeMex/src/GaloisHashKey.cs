/// <summary>
/// Holds a 16-byte hash key and 16 precomputed tables of 256 entries, one table per byte position,
/// built by GcmMath. WriteToken must run first to build the tables, because WriteRaw reads them.
/// WriteRaw replaces a 16-byte block in place with the XOR of one table entry per byte.
/// </summary>
internal sealed class GaloisHashKey : ITokenWriter
{
	private byte[] key;

	private GcmMath.MultiplierEntry[][] tables;

	public void WriteToken(byte[] d)
	{
		if (tables == null)
		{
			tables = new GcmMath.MultiplierEntry[16][];
		}
		else if (ByteUtil.AreEqual(key, d))
		{
			return;
		}
		key = ByteUtil.Clone(d);
		for (int i = 0; i < 16; i++)
		{
			tables[i] = new GcmMath.MultiplierEntry[256];
			GcmMath.MultiplierEntry[] array = tables[i];
			if (i == 0)
			{
				GcmMath.Load(key, out array[1]);
				GcmMath.Prepare(ref array[1]);
			}
			else
			{
				// Entry 1 of each later table is derived from entry 1 of the previous table by
				// ShiftByte.
				GcmMath.ShiftByte(ref tables[i - 1][1], out array[1]);
			}
			// Entry 2j is doubled from entry j, and entry 2j+1 adds entry 1 to that, which fills
			// indices 2 through 255; for example, index 5 comes from doubling entry 2 and adding
			// entry 1. Index 0 keeps its default value.
			for (int j = 1; j < 128; j++)
			{
				GcmMath.Double(ref array[j], out array[j << 1]);
				GcmMath.Add(ref array[j << 1], ref array[1], out array[(j << 1) + 1]);
			}
		}
	}

	public void WriteRaw(byte[] d)
	{
		GcmMath.MultiplierEntry[] array = tables[15];
		int num = d[15];
		// The loop starts from byte 15 and XORs in the entries for bytes 14 down to 0.
		ulong num2 = array[num].High;
		ulong num3 = array[num].Low;
		for (int num4 = 14; num4 >= 0; num4--)
		{
			array = tables[num4];
			num = d[num4];
			num2 ^= array[num].High;
			num3 ^= array[num].Low;
		}
		GcmMath.Store(num2, num3, d);
	}
}
