/*
 * A mutable value type describing one scanned character: the character, its CharCategory, start
 * and end indexes, and open and closed flags, each behind get and set methods. The fields are
 * hidden from the debugger's variable view. ToString formats the character, category and both
 * indexes. Because it is a struct, a setter changes only the copy it is called on.
 */
using System.Diagnostics;

internal struct ScanToken
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char character;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CharCategory marker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int startIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int endIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isOpen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isClosed;

	/// <summary>
	/// The getters are readonly members, so calling them on a readonly instance needs no defensive
	/// copy.
	/// </summary>
	internal readonly char GetCharacter()
	{
		return character;
	}

	internal void SetCharacter(char value)
	{
		character = value;
	}

	internal readonly CharCategory GetMarker()
	{
		return marker;
	}

	internal void SetMarker(CharCategory value)
	{
		marker = value;
	}

	internal readonly int GetStartIndex()
	{
		return startIndex;
	}

	internal void SetStartIndex(int value)
	{
		startIndex = value;
	}

	internal readonly int GetEndIndex()
	{
		return endIndex;
	}

	internal void SetEndIndex(int value)
	{
		endIndex = value;
	}

	internal readonly bool GetIsOpen()
	{
		return isOpen;
	}

	internal void SetIsOpen(bool value)
	{
		isOpen = value;
	}

	internal readonly bool GetIsClosed()
	{
		return isClosed;
	}

	internal void SetIsClosed(bool value)
	{
		isClosed = value;
	}

	public override string ToString()
	{
		return string.Format(StringTable.cgza(1246910206), GetCharacter(), GetMarker(), GetStartIndex(), GetEndIndex());
	}
}
