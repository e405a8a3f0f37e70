/*
 * Builds a header record whose 12-byte payload holds an int, then a double.
 */
using System;

internal sealed class HeaderBlock : HeaderBase
{
	internal HeaderBlock()
	{
		buis = 368;
	}

	internal void WriteHeader(int a, double b)
	{
		buir = new byte[12];
		Array.Copy(BitConverter.GetBytes(a), 0, buir, 0, 4);
		Array.Copy(BitConverter.GetBytes(b), 0, buir, 4, 8);
	}
}
