/// <summary>
/// Does arithmetic on 13-bit elements held in ushorts, with XOR as addition. Products are formed
/// carry-less and folded back to 13 bits by Encode(uint). The array overloads build unreduced
/// coefficients in work, fold high positions down by the taps, and only then reduce each
/// coefficient into result.
/// </summary>
internal struct Gf2mCodec : ICodeTable
{
	/// <summary>
	/// Computes a schoolbook product. work[i+j] gathers first[i]*second[j] xor first[j]*second[i],
	/// and work[2i] gets first[i]*second[i]. work needs at least 2*count-1 slots.
	/// </summary>
	public void Encode(int count, int[] taps, ushort[] result, ushort[] first, ushort[] second, uint[] work)
	{
		work[0] = Pack(first[0], second[0]);
		for (int i = 1; i < count; i++)
		{
			// Slot 2i-1 is zeroed just before the j loop first reaches it; the lower slots already
			// hold partial sums from earlier iterations.
			work[i + i - 1] = 0u;
			ushort a = first[i];
			ushort b = second[i];
			for (int j = 0; j < i; j++)
			{
				work[i + j] ^= MultiplyCross(a, second[j], first[j], b);
			}
			work[i + i] = Pack(a, b);
		}
		// Each coefficient at position count or higher, from the highest down, is XORed into
		// positions i-count+taps[t], which folds it below position count.
		for (int i = (count - 1) * 2; i >= count; i--)
		{
			uint top = work[i];
			for (int t = 0; t < taps.Length; t++)
			{
				work[i - count + taps[t]] ^= top;
			}
		}
		for (int i = 0; i < count; i++)
		{
			result[i] = Encode(work[i]);
		}
	}

	public void Encode(int count, int[] taps, ushort[] result, ushort[] source, uint[] work)
	{
		work[0] = Unpack(source[0]);
		for (int i = 1; i < count; i++)
		{
			work[i + i - 1] = 0u;
			work[i + i] = Unpack(source[i]);
		}
		for (int i = (count - 1) * 2; i >= count; i--)
		{
			uint top = work[i];
			for (int t = 0; t < taps.Length; t++)
			{
				work[i - count + taps[t]] ^= top;
			}
		}
		for (int i = 0; i < count; i++)
		{
			result[i] = Encode(work[i]);
		}
	}

	public ushort Encode(ushort value, ushort factor)
	{
		// Raises value through a fixed chain of squarings and multiplications, then multiplies by
		// factor. The one-argument Encode passes 1 as factor.
		ushort square = Multiply(value, value);
		ushort power = MultiplyShifted(square, square);
		ushort acc = SquareTwice(power);
		acc = MultiplyShifted(acc, power);
		acc = SquareTwice(acc);
		acc = MultiplyShifted(acc, power);
		return Multiply(acc, factor);
	}

	public ushort Encode(ushort value)
	{
		return Encode(value, (ushort)1);
	}

	public ushort Decode(ushort value)
	{
		// For 0, value-1 is -1 and the arithmetic shift gives all ones, which casts to 0xFFFF; any
		// nonzero value gives 0.
		return (ushort)(value - 1 >> 31);
	}

	public ushort Decode(ushort a, ushort b)
	{
		int left = a;
		int right = b;
		int product = left * (right & 1);
		for (int bit = 1; bit < 13; bit++)
		{
			product ^= left * (right & 1 << bit);
		}
		return Encode((uint)product);
	}

	public uint Pack(ushort a, ushort b)
	{
		int left = a;
		int right = b;
		// Forms the carry-less product of a with bits 0 to 12 of b, left unreduced in up to 25
		// bits.
		int product = left * (right & 1);
		for (int bit = 1; bit < 13; bit++)
		{
			product ^= left * (right & 1 << bit);
		}
		return (uint)product;
	}

	private uint MultiplyCross(ushort a, ushort b, ushort c, ushort d)
	{
		int left1 = a;
		int right1 = b;
		int left2 = c;
		int right2 = d;
		int sum1 = left1 * (right1 & 1);
		int sum2 = left2 * (right2 & 1);
		for (int bit = 1; bit < 13; bit++)
		{
			sum1 ^= left1 * (right1 & 1 << bit);
			sum2 ^= left2 * (right2 & 1 << bit);
		}
		return (uint)(sum1 ^ sum2);
	}

	public ushort Encode(uint value)
	{
		// Folds bits 13 and above back into the low 13 bits using x^13 = x^4+x^3+x+1, so 8192
		// becomes 16^8^2^1 = 27. A second fold handles the bits the first fold can raise past bit
		// 12.
		uint low = value & 8191u;
		uint high = value >> 13;
		uint folded = high << 4 ^ high << 3 ^ high << 1;
		uint carry = folded >> 13;
		uint rest = folded & 8191u;
		uint carryFolded = carry << 4 ^ carry << 3 ^ carry << 1;
		return (ushort)(low ^ high ^ carry ^ rest ^ carryFolded);
	}

	public ushort Pack(ushort value)
	{
		uint spread = BitInterleave.SpreadUshort(value);
		return Encode(spread);
	}

	public uint Unpack(ushort value)
	{
		return BitInterleave.SpreadUshort(value);
	}

	private ushort SquareTwice(ushort value)
	{
		uint spread = BitInterleave.SpreadUshort(value);
		value = Encode(spread);
		uint spreadAgain = BitInterleave.SpreadUshort(value);
		return Encode(spreadAgain);
	}

	private ushort Multiply(ushort a, ushort b)
	{
		long x = a;
		long y = b;
		long acc = (y << 6) * (x & 64L);
		x ^= x << 7;
		acc ^= y * (x & 16385L);
		acc ^= (y << 1) * (x & 32770L);
		acc ^= (y << 2) * (x & 65540L);
		acc ^= (y << 3) * (x & 131080L);
		acc ^= (y << 4) * (x & 262160L);
		acc ^= (y << 5) * (x & 524320L);
		long high = acc & 137371844608L;
		acc ^= high >> 18 ^ high >> 20 ^ high >> 24 ^ high >> 26;
		return Encode((uint)acc & 67108863u);
	}

	private ushort MultiplyShifted(ushort a, ushort b)
	{
		long x = a;
		long y = b;
		long acc = (y << 18) * (x & 64L);
		x ^= x << 21;
		acc ^= y * (x & 268435457L);
		acc ^= (y << 3) * (x & 536870914L);
		acc ^= (y << 6) * (x & 1073741828L);
		acc ^= (y << 9) * (x & 2147483656L);
		acc ^= (y << 12) * (x & 4294967312L);
		acc ^= (y << 15) * (x & 8589934624L);
		long high = acc & 2305834213120671744L;
		acc ^= high >> 18 ^ high >> 20 ^ high >> 24 ^ high >> 26;
		high = acc & 8796025913344L;
		acc ^= high >> 18 ^ high >> 20 ^ high >> 24 ^ high >> 26;
		return Encode((uint)acc & 67108863u);
	}
}
