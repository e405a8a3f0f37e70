/*
 * Hands out two shared static arrays: an index table and a zero-length byte array.
 */
using System;

internal static class ZigZagTable
{
	/// <summary>
	/// 80 entries: the values 0 to 63, each once, then 16 copies of 63, so indices up to 79 stay in
	/// range. GetOrder returns this array itself, so changes made by any caller are seen by all.
	/// </summary>
	private static readonly Int32[] order = new Int32[]
	{
		0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
		12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
		35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
		58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63,
		63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63, 63
	};
	private static readonly Byte[]  empty = new Byte[] { };
	public static Int32[] GetOrder()
	{
	    return order;
	}
	public static Byte[] GetEmpty()
	{
	    return empty;
	}
}
