/*
 * Classifies the ShapeType2 codes as opening, closing or neither, and links each of the eight
 * numbered Open codes to the Close code with the same number, in both directions. The three arrays
 * list codes by group, and the four switch methods answer one code at a time. The arrays and the
 * switches agree: for example, ClosingCodes holds exactly the codes for which IsClosingCode
 * returns true. Each switch names all 34 codes in AllCodes, so a lookup throws only for None
 * (InvalidOperationException) or for a value outside the named members
 * (ArgumentOutOfRangeException).
 */
using System;

internal static class CodePairTable
{
	/// <summary>
	/// Every code except None, 34 in all: eight Open, eight Close, five CloseOnly, one OpenOnly and
	/// twelve Plain. A new ShapeType2 member used here also needs an arm in each of the four
	/// switches below, or those methods throw ArgumentOutOfRangeException for it.
	/// </summary>
	internal static readonly ShapeType2[] AllCodes = new ShapeType2[34]
	{
		ShapeType2.Open1, ShapeType2.Close1, ShapeType2.Open2, ShapeType2.Close2, ShapeType2.Open3, ShapeType2.Close3, ShapeType2.Open4, ShapeType2.Close4, ShapeType2.CloseOnly1, ShapeType2.Open5,
		ShapeType2.Close5, ShapeType2.Open6, ShapeType2.Close6, ShapeType2.Open7, ShapeType2.Close7, ShapeType2.OpenOnly1, ShapeType2.Open8, ShapeType2.Close8, ShapeType2.CloseOnly2, ShapeType2.CloseOnly3,
		ShapeType2.Plain1, ShapeType2.Plain2, ShapeType2.Plain3, ShapeType2.Plain4, ShapeType2.Plain5, ShapeType2.Plain6, ShapeType2.Plain7, ShapeType2.Plain8, ShapeType2.CloseOnly4, ShapeType2.CloseOnly5,
		ShapeType2.Plain10, ShapeType2.Plain9, ShapeType2.Plain11, ShapeType2.Plain12
	};

	/// <summary>
	/// Only the eight Open codes that have a Close partner; OpenOnly1 is left out here, although
	/// IsOpeningCode returns true for it.
	/// </summary>
	internal static readonly ShapeType2[] PairedOpeningCodes = new ShapeType2[8]
	{
		ShapeType2.Open1, ShapeType2.Open2, ShapeType2.Open3, ShapeType2.Open4, ShapeType2.Open5, ShapeType2.Open6, ShapeType2.Open7, ShapeType2.Open8
	};

	/// <summary>
	/// The eight Close codes plus the five CloseOnly codes, the same 13 for which IsClosingCode
	/// returns true.
	/// </summary>
	internal static readonly ShapeType2[] ClosingCodes = new ShapeType2[13]
	{
		ShapeType2.Close1, ShapeType2.Close2, ShapeType2.Close3, ShapeType2.Close4, ShapeType2.CloseOnly1, ShapeType2.Close5, ShapeType2.Close6, ShapeType2.Close7, ShapeType2.Close8, ShapeType2.CloseOnly2,
		ShapeType2.CloseOnly3, ShapeType2.CloseOnly4, ShapeType2.CloseOnly5
	};

	/// <summary>
	/// Maps an Open code to the Close code with the same number, for example Open3 to Close3. Every
	/// other named code yields None, including OpenOnly1 and all Close, CloseOnly and Plain codes,
	/// so a None result tells the caller the code starts no pair.
	/// </summary>
	internal static ShapeType2 GetNextCode(ShapeType2 code)
	{
		return code switch
		{
			ShapeType2.Open1 => ShapeType2.Close1,
			ShapeType2.Open2 => ShapeType2.Close2,
			ShapeType2.Open3 => ShapeType2.Close3,
			ShapeType2.Open4 => ShapeType2.Close4,
			ShapeType2.Open5 => ShapeType2.Close5,
			ShapeType2.Open6 => ShapeType2.Close6,
			ShapeType2.Open7 => ShapeType2.Close7,
			ShapeType2.Open8 => ShapeType2.Close8,
			ShapeType2.Close1 => ShapeType2.None,
			ShapeType2.Close2 => ShapeType2.None,
			ShapeType2.Close3 => ShapeType2.None,
			ShapeType2.Close4 => ShapeType2.None,
			ShapeType2.CloseOnly1 => ShapeType2.None,
			ShapeType2.Close5 => ShapeType2.None,
			ShapeType2.Close6 => ShapeType2.None,
			ShapeType2.Close7 => ShapeType2.None,
			ShapeType2.OpenOnly1 => ShapeType2.None,
			ShapeType2.Close8 => ShapeType2.None,
			ShapeType2.CloseOnly2 => ShapeType2.None,
			ShapeType2.CloseOnly3 => ShapeType2.None,
			ShapeType2.Plain1 => ShapeType2.None,
			ShapeType2.Plain2 => ShapeType2.None,
			ShapeType2.Plain3 => ShapeType2.None,
			ShapeType2.Plain4 => ShapeType2.None,
			ShapeType2.Plain5 => ShapeType2.None,
			ShapeType2.Plain6 => ShapeType2.None,
			ShapeType2.Plain7 => ShapeType2.None,
			ShapeType2.Plain8 => ShapeType2.None,
			ShapeType2.CloseOnly4 => ShapeType2.None,
			ShapeType2.CloseOnly5 => ShapeType2.None,
			ShapeType2.Plain12 => ShapeType2.None,
			ShapeType2.Plain9 => ShapeType2.None,
			ShapeType2.Plain10 => ShapeType2.None,
			ShapeType2.Plain11 => ShapeType2.None,
			ShapeType2.None => throw new InvalidOperationException(StringTable.cgza(1246944623)),
			_ => throw new ArgumentOutOfRangeException(StringTable.cgza(1246944590)),
		};
	}

	/// <summary>
	/// Inverse of GetNextCode: Close5 gives Open5, so GetPreviousCode(GetNextCode(Open5)) is Open5
	/// again. CloseOnly codes, which have no partner, and every Open, OpenOnly and Plain code give
	/// None.
	/// </summary>
	internal static ShapeType2 GetPreviousCode(ShapeType2 code)
	{
		return code switch
		{
			ShapeType2.Close1 => ShapeType2.Open1,
			ShapeType2.Close2 => ShapeType2.Open2,
			ShapeType2.Close3 => ShapeType2.Open3,
			ShapeType2.Close4 => ShapeType2.Open4,
			ShapeType2.Close5 => ShapeType2.Open5,
			ShapeType2.Close6 => ShapeType2.Open6,
			ShapeType2.Close7 => ShapeType2.Open7,
			ShapeType2.Close8 => ShapeType2.Open8,
			ShapeType2.Open1 => ShapeType2.None,
			ShapeType2.Open2 => ShapeType2.None,
			ShapeType2.Open3 => ShapeType2.None,
			ShapeType2.Open4 => ShapeType2.None,
			ShapeType2.CloseOnly1 => ShapeType2.None,
			ShapeType2.Open5 => ShapeType2.None,
			ShapeType2.Open6 => ShapeType2.None,
			ShapeType2.Open7 => ShapeType2.None,
			ShapeType2.OpenOnly1 => ShapeType2.None,
			ShapeType2.Open8 => ShapeType2.None,
			ShapeType2.CloseOnly2 => ShapeType2.None,
			ShapeType2.CloseOnly3 => ShapeType2.None,
			ShapeType2.Plain1 => ShapeType2.None,
			ShapeType2.Plain2 => ShapeType2.None,
			ShapeType2.Plain3 => ShapeType2.None,
			ShapeType2.Plain4 => ShapeType2.None,
			ShapeType2.Plain5 => ShapeType2.None,
			ShapeType2.Plain6 => ShapeType2.None,
			ShapeType2.Plain7 => ShapeType2.None,
			ShapeType2.Plain8 => ShapeType2.None,
			ShapeType2.CloseOnly4 => ShapeType2.None,
			ShapeType2.CloseOnly5 => ShapeType2.None,
			ShapeType2.Plain9 => ShapeType2.None,
			ShapeType2.Plain10 => ShapeType2.None,
			ShapeType2.Plain11 => ShapeType2.None,
			ShapeType2.Plain12 => ShapeType2.None,
			ShapeType2.None => throw new InvalidOperationException(StringTable.cgza(1246944623)),
			_ => throw new ArgumentOutOfRangeException(StringTable.cgza(1246944571)),
		};
	}

	/// <summary>
	/// True for the thirteen Close and CloseOnly codes and false for Open, OpenOnly and Plain
	/// codes, so a Plain code is neither closing nor opening.
	/// </summary>
	internal static bool IsClosingCode(ShapeType2 code)
	{
		return code switch
		{
			ShapeType2.Close1 => true,
			ShapeType2.Close2 => true,
			ShapeType2.Close3 => true,
			ShapeType2.Close4 => true,
			ShapeType2.CloseOnly1 => true,
			ShapeType2.Close5 => true,
			ShapeType2.Close6 => true,
			ShapeType2.Close7 => true,
			ShapeType2.Close8 => true,
			ShapeType2.CloseOnly2 => true,
			ShapeType2.CloseOnly3 => true,
			ShapeType2.CloseOnly4 => true,
			ShapeType2.CloseOnly5 => true,
			ShapeType2.Open1 => false,
			ShapeType2.Open2 => false,
			ShapeType2.Open3 => false,
			ShapeType2.Open4 => false,
			ShapeType2.Open5 => false,
			ShapeType2.Open6 => false,
			ShapeType2.Open7 => false,
			ShapeType2.OpenOnly1 => false,
			ShapeType2.Open8 => false,
			ShapeType2.Plain1 => false,
			ShapeType2.Plain2 => false,
			ShapeType2.Plain3 => false,
			ShapeType2.Plain4 => false,
			ShapeType2.Plain5 => false,
			ShapeType2.Plain6 => false,
			ShapeType2.Plain7 => false,
			ShapeType2.Plain8 => false,
			ShapeType2.Plain9 => false,
			ShapeType2.Plain10 => false,
			ShapeType2.Plain11 => false,
			ShapeType2.Plain12 => false,
			ShapeType2.None => throw new InvalidOperationException(StringTable.cgza(1246944623)),
			_ => throw new ArgumentOutOfRangeException(StringTable.cgza(1246944560)),
		};
	}

	/// <summary>
	/// True for the eight Open codes and OpenOnly1, nine in all, which is one more than
	/// PairedOpeningCodes holds; never true for a code that IsClosingCode accepts.
	/// </summary>
	internal static bool IsOpeningCode(ShapeType2 code)
	{
		return code switch
		{
			ShapeType2.Close1 => false,
			ShapeType2.Close2 => false,
			ShapeType2.Close3 => false,
			ShapeType2.Close4 => false,
			ShapeType2.CloseOnly1 => false,
			ShapeType2.Close5 => false,
			ShapeType2.Close6 => false,
			ShapeType2.Close7 => false,
			ShapeType2.Close8 => false,
			ShapeType2.CloseOnly2 => false,
			ShapeType2.CloseOnly3 => false,
			ShapeType2.CloseOnly4 => false,
			ShapeType2.CloseOnly5 => false,
			ShapeType2.Open1 => true,
			ShapeType2.Open2 => true,
			ShapeType2.Open3 => true,
			ShapeType2.Open4 => true,
			ShapeType2.Open5 => true,
			ShapeType2.Open6 => true,
			ShapeType2.Open7 => true,
			ShapeType2.OpenOnly1 => true,
			ShapeType2.Open8 => true,
			ShapeType2.Plain1 => false,
			ShapeType2.Plain2 => false,
			ShapeType2.Plain3 => false,
			ShapeType2.Plain4 => false,
			ShapeType2.Plain5 => false,
			ShapeType2.Plain6 => false,
			ShapeType2.Plain7 => false,
			ShapeType2.Plain8 => false,
			ShapeType2.Plain12 => false,
			ShapeType2.Plain9 => false,
			ShapeType2.Plain10 => false,
			ShapeType2.Plain11 => false,
			ShapeType2.None => throw new InvalidOperationException(StringTable.cgza(1246944623)),
			_ => throw new ArgumentOutOfRangeException(StringTable.cgza(1246944557)),
		};
	}
}
