/// <summary>
/// Table-driven CRC-32-style hashing: UpdateCrc folds one byte into a running value, and results
/// are complemented. HashString and HashBytes start at uint.MaxValue and walk their input from last
/// element to first. HashUShort, and HashInt through it, keep the crc field running across calls.
/// </summary>
internal sealed class Crc32Calculator4 : IHashProvider
{
	private uint crc;

	private uint[] table;

	private uint UpdateCrc(byte a, uint b)
	{
		return this.table[(int)((b ^ a) & 255u)] ^ (b >> 8);
	}

	public uint HashInt(int a)
	{
		return this.HashUShort((ushort)a);
	}

	public uint HashUShort(ushort a)
	{
		byte b = (byte)(a & 255u);
		byte a2 = (byte)(a >> 8 & 255u);
		this.crc = this.UpdateCrc(a2, this.crc);
		this.crc = this.UpdateCrc(b, this.crc);
		return ~this.crc;
	}

	public uint HashString(string a)
	{
		uint b = uint.MaxValue;
		int num2 = a.Length;
		while (num2 > 0)
		{
			num2--;
			char c = a[num2];
			byte a2 = (byte)c;
			byte a3 = (byte)(c >> 8);
			b = this.UpdateCrc(a3, b);
			b = this.UpdateCrc(a2, b);
		}
		return ~b;
	}

	public uint HashBytes(byte[] a)
	{
		uint b = uint.MaxValue;
		int num2 = a.Length;
		while (num2 > 0)
		{
			num2--;
			b = this.UpdateCrc(a[num2], b);
		}
		return ~b;
	}
}
