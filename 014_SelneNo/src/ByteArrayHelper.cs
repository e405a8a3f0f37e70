/*
 * Removes or adds leading zero bytes in byte arrays and passes arrays through a TransformPair.
 */
using System;

internal sealed class ByteArrayHelper {
	public ByteArrayHelper() {
	}

	/// <summary>
	/// Scans up to the first non-zero byte, so {0,0,5} becomes {5}. An all-zero {0,0} keeps its
	/// last byte and becomes {0}, and an array with no leading zero is returned unchanged.
	/// </summary>
	public static Byte[] TrimLeadingZeros(Byte[] a) {
		Int32 num = 0;
		while (a[num++] == 0 && num < a.Length) {
		}
		num--;
		bool flag = num > 0;
		Byte[] result;
		if (flag) {
			Byte[] array = new Byte[a.Length - num];
			Buffer.BlockCopy(a, num, array, 0, array.Length);
			result = array;
		} else {
			result = a;
		}
		return result;
	}

	public static Byte[] PadLeadingZeros(Byte[] a, Int32 b) {
		// Right-aligns a in a new array of length b, so {5} with b = 3 gives {0,0,5}; b must be at
		// least a.Length.
		Byte[] array = new Byte[b];
		Buffer.BlockCopy(a, 0, array, array.Length - a.Length, a.Length);
		return array;
	}

	public static Byte[] ApplyTransform(TransformPair a, Byte[] b) {
		return a.Transform(b);
	}
}
