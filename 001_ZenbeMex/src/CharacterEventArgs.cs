/*
 * Event data carrying one char, given in the constructor and replaceable only from inside the
 * assembly through SetCharacter.
 */
using System;
using System.Diagnostics;

internal sealed class CharacterEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char _character;

	public CharacterEventArgs(char outChar)
	{
		SetCharacter(outChar);
	}
	public char GetCharacter()
	{
		return _character;
	}
	internal void SetCharacter(char value)
	{
		_character = value;
	}
}
