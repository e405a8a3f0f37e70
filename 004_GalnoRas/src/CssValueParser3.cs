/*
 * A cursor over CSS component values with lookahead helpers for declaration parsing. Some helpers
 * consume values. Others only peek, or rewind one step so the matched value stays unread. Tests
 * apply only to values whose qzx() is 0, read through qzu().
 */
using System;

internal sealed class CssValueParser3 : SequenceCursor2<ComponentValue2>, IContentProvider3
{
	/// <summary>
	/// Spans the base string from the start of the first value to the end of the last value, so the
	/// list must not be empty.
	/// </summary>
	public SubString Source()
	{
		string text = GetSource()[0].Source().BaseString();
		int start = GetSource()[0].Source().StartIndexOf();
		SubString result = SubString.CreateBetween(text, start, GetSource()[GetSource().Count - 1].Source().EndIndex());
		return result;
	}

	/// <summary>
	/// The end value is returned instead of null once the cursor is exhausted.
	/// </summary>
	internal ComponentValue2 PeekToken()
	{
		if (!IsAtEnd())
		{
			ComponentValue2 next = PeekAt(1);
			return next;
		}
		ComponentValue2 end = GetEndValue();
		return end;
	}

	/// <summary>
	/// Non-matching values are consumed while scanning. If nothing matches, the cursor is left at
	/// the end. With consume false, only the matched token is rewound.
	/// </summary>
	public bool TryConsumeToken(CssTokenKind kind, bool consume)
	{
		while (!IsAtEnd())
		{
			ComponentValue2 value = Next();
			if ((int)value.qzx() == 0)
			{
				if (value.qzu().ValueKind() == kind)
				{
					if (!consume)
					{
						Rewind(1);
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Null or empty targetTypes throws. If no target is found, EofToken is returned with the input
	/// fully consumed.
	/// </summary>
	public CssTokenKind ConsumeTokenOfType(bool consume, CssTokenKind[] targetTypes)
	{
		if (SequenceUtilities.IsNullOrEmpty<CssTokenKind>(targetTypes))
		{
			throw new ArgumentException("Collection of target token types cannot be NULL or empty", "targetTypes");
		}
		while (!IsAtEnd())
		{
			ComponentValue2 value = Next();
			if ((int)value.qzx() == 0)
			{
				CssTokenKind kind = value.qzu().ValueKind();
				foreach (CssTokenKind target in targetTypes)
				{
					if (target == kind)
					{
						if (!consume)
						{
							Rewind(1);
						}
						return target;
					}
				}
			}
		}
		return CssTokenKind.EofToken;
	}

	/// <summary>
	/// Consumes a run of whitespace tokens. The first other value is rewound so it stays unread,
	/// and the end value stops the run. The count is a byte, so 256 tokens yield 0.
	/// </summary>
	internal byte CountWhitespace()
	{
		byte count = 0;
		while (!IsAtEnd())
		{
			ComponentValue2 value = Next();
			if ((object)value == (object)GetEndValue())
			{
				break;
			}
			if ((int)value.qzx() == 0 && value.qzu().ValueKind() == CssTokenKind.WhitespaceToken)
			{
				count = (byte)(count + 1);
			}
			else
			{
				Rewind(1);
				break;
			}
		}
		return count;
	}

	/// <summary>
	/// Inspects from the current index without moving the cursor. An empty remainder counts as
	/// whitespace only.
	/// </summary>
	internal bool HasOnlyWhitespaceLeft()
	{
		if (IsAtEnd())
		{
			return true;
		}
		for (int index = GetCurrentIndex(); index < GetSource().Count; index++)
		{
			ComponentValue2 value = GetSource()[index];
			if ((int)value.qzx() != 0)
			{
				return false;
			}
			if (value.qzu().ValueKind() != CssTokenKind.WhitespaceToken)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Peeks without consuming. No next value also counts as the end.
	/// </summary>
	internal bool IsDeclarationEnd()
	{
		ComponentValue2 next = PeekAt(1);
		return next == null || ((int)next.qzx() == 0 && next.qzu().ValueKind() == CssTokenKind.SemicolonToken);
	}

	/// <summary>
	/// True at the end of input, before a semicolon, or before "!important" / "! important". Only
	/// one whitespace token is allowed after the bang. The match ignores letter case.
	/// </summary>
	internal bool IsImportantAhead()
	{
		ComponentValue2 next = PeekAt(1);
		if (next == null)
		{
			return true;
		}
		if ((int)next.qzx() == 0 && next.qzu().ValueKind() == CssTokenKind.SemicolonToken)
		{
			return true;
		}
		if ((int)next.qzx() != 0)
		{
			return false;
		}
		if (next.qzu().ValueKind() != CssTokenKind.DelimToken)
		{
			return false;
		}
		if (((DelimiterOrigin)next.qzu()).GetOriginChar() != '!')
		{
			return false;
		}
		ComponentValue2 afterBang = PeekAt(2);
		if (afterBang == null)
		{
			return false;
		}
		if ((int)afterBang.qzx() != 0)
		{
			return false;
		}
		// For the sequence "!", whitespace, "IMPORTANT" this returns true. With two whitespace
		// tokens, the third peek is whitespace and the method returns false.
		if (afterBang.qzu().ValueKind() == CssTokenKind.WhitespaceToken)
		{
			ComponentValue2 word = PeekAt(3);
			if (word == null)
			{
				return false;
			}
			if ((int)word.qzx() != 0)
			{
				return false;
			}
			if (word.qzu().ValueKind() != CssTokenKind.IdentToken)
			{
				return false;
			}
			string label = ((IdentifierToken)word.qzu()).GetLabel();
			return string.Equals("important", label, StringComparison.OrdinalIgnoreCase);
		}
		if (afterBang.qzu().ValueKind() == CssTokenKind.IdentToken)
		{
			string text = ((IdentifierToken)afterBang.qzu()).GetLabel();
			return string.Equals("important", text, StringComparison.OrdinalIgnoreCase);
		}
		return false;
	}
}
