/*
 * Splits a string into tokens, each a run of characters whose IsLower state matches the flag given
 * to the token's TextAccumulator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class WordTokenEnumerator : IEnumerator<TextAccumulator>, IDisposable, IEnumerator
{
	private string text;

	private int position;

	private int length;

	private TextAccumulator current;

	public TextAccumulator Current => current;

	object IEnumerator.Current => Current;

	public WordTokenEnumerator(string text)
	{
		position = -1;
		this.text = text;
		length = text.Length;
	}

	public void Dispose()
	{
		text = null;
	}

	public bool MoveNext()
	{
		// For empty text, length - 1 is -1, which equals the starting position, so no token is
		// produced.
		if (position == length - 1)
		{
			return false;
		}
		position++;
		char c = text[position];
		current = new TextAccumulator(char.IsLower(c));
		current.Append(c);
		while (TryPeekNext(out var next))
		{
			bool isLower = char.IsLower(next);
			bool enabled = current.GetEnabled();
			// This breaks when exactly one of enabled and isLower is true, so the token grows only
			// while both agree.
			if (!(enabled & isLower) && (enabled || isLower))
			{
				break;
			}
			position++;
			current.Append(next);
		}
		return true;
	}

	private bool TryPeekNext(out char next)
	{
		int index = position + 1;
		if (index < length)
		{
			next = text[index];
			return true;
		}
		next = '\0';
		return false;
	}

	public void Reset()
	{
		position = -1;
		current = null;
	}
}
