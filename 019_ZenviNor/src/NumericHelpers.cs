/*
 * Holds standalone static integer, bit and vector helpers that share no state. The bit helpers
 * count set bits, reverse bits, insert a bit field and take a floor log2. Range2 is used as a
 * three-component integer vector (begin, finish, stride) for sum, difference, scaling, dot and
 * cross products and norms. There is also an integer square root, a byte-range hash and a raw
 * memory comparison.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NumericHelpers

{
	/// <summary>
	/// Because of the Conditional attribute, calls to this empty method are dropped at compile time
	/// unless the CSPORTER symbol is defined.
	/// </summary>
	[Conditional("CSPORTER")]
	[IntrinsicAttribute("intrinsic")]
	public static void MarkIntrinsic(string name)
	{
	}

	public static void FillArray(int[] array, int value)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = value;
		}
	}

	public static int ReadIndexValue(int index, TriangleMesh mesh)
	{
		return mesh.GetIndex(index);
	}

	/// <summary>
	/// This is cyclic successor logic. With count 5, index 4 wraps to 0 and index 2 gives 3.
	/// </summary>
	public static int NextIndex(int index, int count)
	{
		if (index == count - 1)
		{
			return 0;
		}
		return index + 1;
	}

	/// <summary>
	/// Returns the byte size of each listed element type. Any type not matched by a case falls
	/// through to -1.
	/// </summary>
	public static int GetElementSize(ArrayElementType type)
	{
		switch (type)
		{
			case ArrayElementType.Int8:
			case ArrayElementType.UINT8:
			{
				return 1;
			}
			case ArrayElementType.Int16:
			case ArrayElementType.UINT16:
			{
				return 2;
			}
			case ArrayElementType.Int32:
			case ArrayElementType.UINT32:
			{
				return 4;
			}
			case ArrayElementType.Int64:
			case ArrayElementType.UINT64:
			{
				return 8;
			}
			case ArrayElementType.FLOAT32:
			{
				return 4;
			}
			case ArrayElementType.FLOAT64:
			{
				return 8;
			}
			case ArrayElementType.BOOL:
			{
				return 1;
			}
		}
		return -1;
	}

	public static void SetBitField(ref uint target, int targetShift, uint source, int sourceShift, int width)
	{
		// The mask holds width ones, moved up to targetShift. For example, width 4 and targetShift
		// 8 give a mask covering bits 8 to 11.
		uint mask = uint.MaxValue >> (32 - width) << (targetShift & 31);
		// Clears the masked bits of target. It then ORs in source, shifted down by sourceShift and
		// up by targetShift, and trimmed to the mask.
		target = target & ~mask | source >> (sourceShift & 31) << (targetShift & 31) & mask;
	}

	public static int CountBits(uint value)
	{
		// Counts set bits in parallel: first per bit pair, then per nibble, then per byte. The
		// multiply sums all byte counts into the top byte, which the final shift extracts. For
		// example, 0b1011 gives 3.
		value -= value >> 1 & 1431655765u;
		value = (value >> 2 & 858993459u) + (value & 858993459u);
		return (int)(((value + (value >> 4) & 252645135u) * 16843009u) >> 24);
	}

	public static uint ReverseBits(uint value)
	{
		// Reverses bit order by swapping adjacent bits, then pairs, nibbles and bytes, and finally
		// the two 16-bit halves. For example, 1 becomes 0x80000000.
		value = value >> 1 & 1431655765u | (value & 1431655765u) << 1;
		value = value >> 2 & 858993459u | (value & 858993459u) << 2;
		value = value >> 4 & 252645135u | (value & 252645135u) << 4;
		value = value >> 8 & 16711935u | (value & 16711935u) << 8;
		return value >> 16 | value << 16;
	}

	public static bool IsPrimitiveType(ArrayElementType type)
	{
		// Casting to uint makes underlying values below 1 wrap to large numbers. As a result, this
		// is true only for enum values 1 through 6.
		if ((uint)((int)type - 1) <= 5)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts how many shifts empty the value. 0 gives -1, 1 gives 0, and both 8 and 9 give 3.
	/// </summary>
	public static int Log2Floor(uint v)
	{
		int result = -1;
		while (v != 0)
		{
			result++;
			v = v >> 1;
		}
		return result;
	}

	public static Range2 AddVectors(Range2 a, Range2 b)
	{
		return new Range2(a.begin + b.begin, a.finish + b.finish, a.stride + b.stride);
	}

	public static Range2 SubtractVectors(Range2 a, Range2 b)
	{
		return new Range2(a.begin - b.begin, a.finish - b.finish, a.stride - b.stride);
	}

	public static Range2 DivideVector(Range2 a, long divisor)
	{
		return new Range2(a.begin / divisor, a.finish / divisor, a.stride / divisor);
	}

	public static Range2 ScaleVector(Range2 a, long divisor)
	{
		return new Range2(a.begin * divisor, a.finish * divisor, a.stride * divisor);
	}

	/// <summary>
	/// The long dot product is truncated to uint.
	/// </summary>
	public static uint SquaredLength(Range2 vector)
	{
		return (uint)NumericHelpers.Dot(vector, vector);
	}

	public static long Dot(Range2 first, Range2 second)
	{
		return first.begin * second.begin + first.finish * second.finish + first.stride * second.stride;
	}

	public static long ManhattanNorm(IntView view)
	{
		long sum = 0L;
		for (int i = 0; i < view.GetLength(); i++)
		{
			sum += Math.Abs(view[i]);
		}
		return sum;
	}

	public static long ManhattanNorm(Range2 vec)
	{
		return Math.Abs(vec.begin) + Math.Abs(vec.finish) + Math.Abs(vec.stride);
	}

	/// <summary>
	/// This is the usual 3D cross product, with begin, finish and stride playing x, y and z.
	/// </summary>
	public static Range2 Cross(Range2 a, Range2 b)
	{
		return new Range2()
		{
			begin = a.finish * b.stride - a.stride * b.finish,
			finish = a.stride * b.begin - a.begin * b.stride,
			stride = a.begin * b.finish - a.finish * b.begin
		};
	}

	public static bool AlwaysFalse()
	{
		return false;
	}

	/// <summary>
	/// Starts from a power of two near the root, then applies Newton steps until root squared no
	/// longer exceeds value. For value 10, the guess grows to 4, and one step gives (4 + 2) / 2 =
	/// 3; since 9 &lt;= 10, the result is 3.
	/// </summary>
	internal static ulong IntegerSqrt(ulong value)
	{
		if (value == 0UL)
		{
			return 0UL;
		}
		ulong remaining = value;
		ulong root = 1UL;
		while (remaining >= 2UL)
		{
			root = root * 2UL;
			remaining = remaining / 4UL;
		}
		do
		{
			root = (root + value / root) / 2UL;
		}
		while (root * root > value);
		return root;
	}

	public static bool AreEqual(Range2 a, Range2 b)
	{
		if (a.begin != b.begin || a.finish != b.finish)
		{
			return false;
		}
		return a.stride == b.stride;
	}

	/// <summary>
	/// Applies an FNV-1a-style xor-then-multiply over key[start..start+length) in a 64-bit long.
	/// Shift-add/xor mixing then spreads the bits.
	/// </summary>
	internal static long ComputeHash(byte[] key, int start, int length)
	{
		long hash = 2166136261L;
		int end = start + length;
		for (int i = start; i < end; i++)
		{
			hash = 16777619L * (hash ^ key[i]);
		}
		hash += hash << 13;
		hash ^= hash >> 7;
		hash += hash << 3;
		hash ^= hash >> 17;
		hash += hash << 5;
		return hash;
	}

	/// <summary>
	/// Compares 32 bytes per pass as four 8-byte words and breaks on the first unequal word. The
	/// byte loop then finds the exact differing byte and returns its difference, as memcmp does.
	/// The last bytes, at most 32, are always compared one at a time.
	/// </summary>
	private unsafe static int CompareMemory(byte* a, byte* b, int length)
	{
		byte* end = a + length;
		byte* blockEnd = end - 32;
		while (a < blockEnd)
		{
			ulong difference = (ulong)(*(long*)a - *(long*)b);
			if (difference != 0UL)
			{
				break;
			}
			difference = (ulong)(*(long*)(a + 8) - *(long*)(b + 8));
			if (difference != 0UL)
			{
				break;
			}
			difference = (ulong)(*(long*)(a + 16) - *(long*)(b + 16));
			if (difference != 0UL)
			{
				break;
			}
			difference = (ulong)(*(long*)(a + 24) - *(long*)(b + 24));
			if (difference != 0UL)
			{
				break;
			}
			a += 32;
			b += 32;
		}
		while (a < end)
		{
			if (*a != *b)
			{
				return *a - *b;
			}
			a++;
			b++;
		}
		return 0;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static bool IsZero(float num)
	{
		// This is exact comparison, so -0f also counts as zero.
		return num == 0f;
	}
}
