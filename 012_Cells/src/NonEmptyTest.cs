/*
 * Tests whether a buffer slot holds a value. Any non-zero handle kind matches, and when string
 * checking is on, String values must also have a non-empty bjzw.
 */
using System;
using System.Security;

internal sealed class NonEmptyTest : IMatchTest
{
	private readonly bool checkStrings;
	
	public NonEmptyTest(bool checkStringLength)
	{
		checkStrings = checkStringLength;
	}

	public bool Matches(ValueBuffer buffer, int index)
	{
		if (checkStrings)
		{
			ValueKind11 kind = buffer.GetHandle(index);
			return ((int)kind != 0) && (kind != ValueKind11.String || ((CellStyleRef)buffer.GetItem(index)).bjzw.Length > 0);
		}
		return (int)buffer.GetHandle(index) != 0;
	}
}
