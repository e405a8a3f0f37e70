/*
 * A text cursor that accepts no character and never reports its end; asking it for its position or
 * current text throws.
 */
using System;

internal sealed class NullMatcher : ITextCursor
{
	internal static readonly ITextCursor Instance = new NullMatcher();
	void ITextCursor.Reset()
	{
	}
	bool ITextCursor.Accept(char value)
	{
		return false;
	}
	bool ITextCursor.AtEnd()
	{
		return false;
	}
	int ITextCursor.Position()
	{
		throw new InvalidOperationException();
	}
	string ITextCursor.Current()
	{
		throw new InvalidOperationException();
	}
}
