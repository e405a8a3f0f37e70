/// <summary>
/// Holds static jagged integer tables, one to five levels deep, and helpers built on the complement
/// "32768 minus a value". Each BuildReflectedArrayN takes N minus 2 inputs and stores their
/// complements in order. It then stores 0, the complement of 32768, and leaves the final slot at
/// its default 0. The ReflectAllValues overloads walk arrays of one to four levels and complement
/// in place every entry of each innermost array except the last one. All arithmetic is checked, so
/// an overflow throws OverflowException instead of wrapping.
/// </summary>
internal static class LookupTables3
{
	/// <summary>
	/// No code in this class assigns these fields, so each one stays null until code outside the
	/// class sets it, and indexing it before then throws NullReferenceException.
	/// </summary>
	public static int[][][] LookupTable001;

	public static int[][] LookupTable002;

	public static int[][] LookupTable003;

	public static int[][] LookupTable004;

	public static int[][] LookupTable005;

	public static int[] LookupTable006;

	public static int[][] LookupTable007;

	public static int[][] LookupTable008;

	public static int[][] LookupTable009;

	public static int[][] LookupTable010;

	public static int[][] LookupTable011;

	public static int[][] LookupTable012;

	public static int[][] LookupTable013;

	public static int[][] LookupTable014;

	public static int[][] LookupTable015;

	public static int[][] LookupTable016;

	public static int[] LookupTable017;

	public static int[][] LookupTable018;

	public static int[][] LookupTable019;

	public static int[][] LookupTable020;

	public static int[] LookupTable021;

	public static int[] LookupTable022;

	public static int[] LookupTable023;

	public static int[][] LookupTable024;

	public static int[] LookupTable025;

	public static int[][] LookupTable026;

	public static int[][] LookupTable027;

	public static int[][] LookupTable028;

	public static int[][] LookupTable029;

	public static int[][] LookupTable030;

	public static int[][] LookupTable031;

	public static int[][] LookupTable032;

	public static int[][] LookupTable033;

	public static int[][][] LookupTable034;

	public static int[][][] LookupTable035;

	public static int[][][] LookupTable036;

	public static int[][] LookupTable037;

	public static int[][] LookupTable038;

	public static int[][] LookupTable039;

	public static int[] LookupTable040;

	public static int[][] LookupTable041;

	public static int[][][] LookupTable042;

	public static int[][] LookupTable043;

	public static int[][] LookupTable044;

	public static int[][] LookupTable045;

	public static int[][] LookupTable046;

	public static int[][] LookupTable047;

	public static int[][] LookupTable048;

	public static int[][] LookupTable049;

	public static int[][] LookupTable050;

	public static int[][] LookupTable051;

	public static int[][] LookupTable052;

	public static int[][] LookupTable053;

	public static int[][] LookupTable054;

	public static int[][] LookupTable055;

	public static int[][] LookupTable056;

	public static int[][] LookupTable057;

	public static int[][] LookupTable058;

	public static int[][] LookupTable059;

	public static int[][][] LookupTable060;

	public static int[][] LookupTable061;

	public static int[] LookupTable062;

	public static int[] LookupTable063;

	public static int[][][] LookupTable064;

	public static int[][][] LookupTable065;

	public static int[][] LookupTable066;

	public static int[] LookupTable067;

	public static int[][] LookupTable068;

	public static int[][] LookupTable069;

	public static int[][] LookupTable070;

	public static int[][] LookupTable071;

	public static int[][] LookupTable072;

	public static int[][] LookupTable073;

	public static int[][] LookupTable074;

	public static int[][] LookupTable075;

	public static int[][] LookupTable076;

	public static int[][] LookupTable077;

	public static int[][][] LookupTable078;

	public static int[] LookupTable079;

	public static int[][] LookupTable080;

	public static int[] LookupTable081;

	public static int[] LookupTable082;

	public static int[] LookupTable083;

	/// <summary>
	/// From here the tables go four levels deep, which matches the deepest ReflectAllValues
	/// overload.
	/// </summary>
	public static int[][][][] LookupTable084;

	public static int[][][][] LookupTable085;

	public static int[][][][] LookupTable086;

	public static int[][][][] LookupTable087;

	public static int[][][][] LookupTable088;

	public static int[][][][] LookupTable089;

	public static int[][][] LookupTable090;

	public static int[][][] LookupTable091;

	/// <summary>
	/// This is a five-level table, and the ReflectAllValues overloads stop at four levels, so none
	/// of them accepts this type directly.
	/// </summary>
	public static int[][][][][] LookupTable092;

	public static int[][][][] LookupTable093;

	public static int[][][][][] LookupTable094;

	public static int[][][][][] LookupTable095;

	public static int[][][][][] LookupTable096;

	/// <summary>
	/// Checked increment: Successor(5) is 6, and int.MaxValue throws OverflowException instead of
	/// wrapping to int.MinValue.
	/// </summary>
	public static int Successor(int value)
	{
		return checked(value + 1);
	}

	/// <summary>
	/// Returns 32768 minus value: 0 gives 32768, 32768 gives 0, and 40000 gives -7232. Applying it
	/// twice gives back the input. Only inputs below -2147450879 overflow the checked subtraction
	/// and throw.
	/// </summary>
	public static int ReflectFromLimit(int value)
	{
		return checked(32768 - value);
	}

	/// <summary>
	/// Gives the same result as ReflectFromLimit; for example, Reflect(1) is 32767.
	/// </summary>
	public static int Reflect(int value)
	{
		return ReflectFromLimit(value);
	}

	/// <summary>
	/// Only the first slot comes from the input: value1 = 1000 gives [31768, 0, 0]. The middle 0 is
	/// the complement of 32768 and the last 0 is the array default.
	/// </summary>
	public static int[] BuildReflectedArray3(int value1)
	{
		int[] array = new int[3];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// value1 = 100 and value2 = 200 give [32668, 32568, 0, 0], so the inputs fill the slots before
	/// the two trailing zeros in argument order.
	/// </summary>
	public static int[] BuildReflectedArray4(int value1, int value2)
	{
		int[] array = new int[4];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// The three inputs land in slots 0 to 2, slot 3 holds 32768 - 32768 = 0, and slot 4 keeps its
	/// default 0.
	/// </summary>
	public static int[] BuildReflectedArray5(int value1, int value2, int value3)
	{
		int[] array = new int[5];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// The length is always the input count plus two, here four inputs and six slots. An input of
	/// 32768 also yields 0, the same value as the computed marker slot.
	/// </summary>
	public static int[] BuildReflectedArray6(int value1, int value2, int value3, int value4)
	{
		int[] array = new int[6];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Five inputs fill slots 0 to 4. An input of 0 becomes 32768, the largest result any
	/// non-negative input can produce.
	/// </summary>
	public static int[] BuildReflectedArray7(int value1, int value2, int value3, int value4, int value5)
	{
		int[] array = new int[7];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Six inputs and eight slots; slots 6 and 7 both end as 0.
	/// </summary>
	public static int[] BuildReflectedArray8(int value1, int value2, int value3, int value4, int value5, int value6)
	{
		int[] array = new int[8];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Seven inputs and nine slots; an input above 32768, such as 33000, turns negative (-232).
	/// </summary>
	public static int[] BuildReflectedArray9(int value1, int value2, int value3, int value4, int value5, int value6, int value7)
	{
		int[] array = new int[9];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Eight inputs and ten slots; the inputs are not range-checked, and only overflow of the
	/// subtraction throws.
	/// </summary>
	public static int[] BuildReflectedArray10(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8)
	{
		int[] array = new int[10];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Nine inputs fill slots 0 to 8; slot 9 is the computed 0 and slot 10 is the default 0.
	/// </summary>
	public static int[] BuildReflectedArray11(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9)
	{
		int[] array = new int[11];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Ten inputs and twelve slots, following the same pattern as the smaller builders.
	/// </summary>
	public static int[] BuildReflectedArray12(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10)
	{
		int[] array = new int[12];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Eleven inputs and thirteen slots; slot 11 is the complement of 32768.
	/// </summary>
	public static int[] BuildReflectedArray13(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11)
	{
		int[] array = new int[13];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(value11);
		array[11] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Twelve inputs and fourteen slots.
	/// </summary>
	public static int[] BuildReflectedArray14(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12)
	{
		int[] array = new int[14];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(value11);
		array[11] = ReflectFromLimit(value12);
		array[12] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Thirteen inputs and fifteen slots; slot 13 is computed and slot 14 is left at its default.
	/// </summary>
	public static int[] BuildReflectedArray15(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13)
	{
		int[] array = new int[15];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(value11);
		array[11] = ReflectFromLimit(value12);
		array[12] = ReflectFromLimit(value13);
		array[13] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Fourteen inputs and sixteen slots.
	/// </summary>
	public static int[] BuildReflectedArray16(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13, int value14)
	{
		int[] array = new int[16];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(value11);
		array[11] = ReflectFromLimit(value12);
		array[12] = ReflectFromLimit(value13);
		array[13] = ReflectFromLimit(value14);
		array[14] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Fifteen inputs, the largest builder here, giving seventeen slots with the last two set to 0.
	/// </summary>
	public static int[] BuildReflectedArray17(int value1, int value2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, int value13, int value14, int value15)
	{
		int[] array = new int[17];
		array[0] = ReflectFromLimit(value1);
		array[1] = ReflectFromLimit(value2);
		array[2] = ReflectFromLimit(value3);
		array[3] = ReflectFromLimit(value4);
		array[4] = ReflectFromLimit(value5);
		array[5] = ReflectFromLimit(value6);
		array[6] = ReflectFromLimit(value7);
		array[7] = ReflectFromLimit(value8);
		array[8] = ReflectFromLimit(value9);
		array[9] = ReflectFromLimit(value10);
		array[10] = ReflectFromLimit(value11);
		array[11] = ReflectFromLimit(value12);
		array[12] = ReflectFromLimit(value13);
		array[13] = ReflectFromLimit(value14);
		array[14] = ReflectFromLimit(value15);
		array[15] = ReflectFromLimit(32768);
		return array;
	}

	/// <summary>
	/// Changes the argument and returns the same reference, so the call also works as an
	/// expression. The last entry of each innermost array is skipped: [1000, 2000, 5] becomes
	/// [31768, 30768, 5]. An empty innermost array gives a loop bound of -1 and is left alone,
	/// while a null sub-array throws NullReferenceException. Calling it twice restores the original
	/// values.
	/// </summary>
	public static int[][][] ReflectAllValues(int[][][] a)
	{
		for (int i = 0; i < a.Length; i = checked(i + 1))
		{
			for (int j = 0; j < a[i].Length; j = checked(j + 1))
			{
				for (int k = 0; k < checked(unchecked(a[i][j].Length) - 1); k = checked(k + 1))
				{
					a[i][j][k] = ReflectFromLimit(a[i][j][k]);
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Two-level form of the same walk: every row is complemented except its last element, so the
	/// row [0, 7] becomes [32768, 7].
	/// </summary>
	public static int[][] ReflectAllValues(int[][] a)
	{
		for (int i = 0; i < a.Length; i = checked(i + 1))
		{
			for (int j = 0; j < checked(unchecked(a[i].Length) - 1); j = checked(j + 1))
			{
				a[i][j] = ReflectFromLimit(a[i][j]);
			}
		}
		return a;
	}

	/// <summary>
	/// Single-array form: [32768, 16384, 9] becomes [0, 16384, 9], and a one-element or empty array
	/// is unchanged.
	/// </summary>
	public static int[] ReflectAllValues(int[] a)
	{
		for (int i = 0; i < checked(unchecked(a.Length) - 1); i = checked(i + 1))
		{
			a[i] = ReflectFromLimit(a[i]);
		}
		return a;
	}

	/// <summary>
	/// Four-level form: only the innermost level skips its last element, and every outer level is
	/// visited completely.
	/// </summary>
	public static int[][][][] ReflectAllValues(int[][][][] a)
	{
		for (int i = 0; i < a.Length; i = checked(i + 1))
		{
			for (int j = 0; j < a[i].Length; j = checked(j + 1))
			{
				for (int k = 0; k < a[i][j].Length; k = checked(k + 1))
				{
					for (int l = 0; l < checked(unchecked(a[i][j][k].Length) - 1); l = checked(l + 1))
					{
						a[i][j][k][l] = ReflectFromLimit(a[i][j][k][l]);
					}
				}
			}
		}
		return a;
	}
}
