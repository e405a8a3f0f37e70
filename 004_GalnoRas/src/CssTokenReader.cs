/*
 * Walks a collection of CSS component values for a parser: it matches preserved tokens by type,
 * skips whitespace, and looks ahead for a declaration's end or an important marker. Most methods
 * first check azub(). The consuming searches take one component at a time through azuf(), while
 * the peeking methods read ahead through azui(n). A component counts as a token only when
 * ReadContentType() is 0, so components of any other content type never match a token type.
 */
using System;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal sealed class CssTokenReader : ElementCollectionBase<ComponentValue>, ComponentValueBase
{
	public SubstringView Range
	{
		get
		{
			// Spans from the first component's start to the last component's end within the first
			// component's base string. It indexes both ends, so it needs at least one component.
			return SubstringView.CreateBetween(this.azty()[0].Range.GetBaseString(), this.azty()[0].Range.GetStartIndex(), this.azty()[this.azty().Count - 1].Range.GetEndIndex());
		}
	}

	internal ComponentValue NextToken()
	{
		if (!this.azub())
		{
			return this.azui(1);
		}
		return this.aztx();
	}

	public bool TryConsumeToken(CssTokenType tokenType, bool consume)
	{
		if (this.azub())
		{
			return false;
		}
		// Components of other types are passed over and are not put back. For target Colon over
		// [whitespace, identifier, colon], the first two are skipped and true is returned.
		while (true)
		{
			ComponentValue component = this.azuf();
			if (component.ReadContentType() == 0 && component.GetPreservedToken().Shape() == tokenType)
			{
				// The consume flag only decides whether azuj(1) runs after a match; skipped
				// components are handled the same either way.
				if (!consume)
				{
					this.azuj(1);
				}
				break;
			}
			if (this.azub())
			{
				return false;
			}
		}
		return true;
	}

	public CssTokenType ConsumeAnyOf(bool consume, CssTokenType[] targetTypes)
	{
		if (CollectionExtensions.IsNullOrEmpty<CssTokenType>(targetTypes))
		{
			throw new ArgumentException("Collection of target token types cannot be NULL or empty", "targetTypes");
		}
		if (this.azub())
		{
			return CssTokenType.EofToken;
		}
		// The outer loop follows component order, so targets [Comma, Colon] over [colon, comma]
		// return Colon; the order of the targets never changes the result.
		while (true)
		{
			ComponentValue component = this.azuf();
			if (component.ReadContentType() == 0)
			{
				CssTokenType tokenType = component.GetPreservedToken().Shape();
				foreach (CssTokenType targetType in targetTypes)
				{
					if (targetType == tokenType)
					{
						if (!consume)
						{
							this.azuj(1);
						}
						return targetType;
					}
				}
			}
			if (this.azub())
			{
				return CssTokenType.EofToken;
			}
		}
	}

	///
	/// Consumes whitespace tokens and returns the number of whitespaces found
	///
	internal byte ConsumeWhitespace()
	{
		byte count = 0;
		if (!this.azub())
		{
			while (true)
			{
				ComponentValue component = this.azuf();
				// A component that is the same reference as aztx() ends the count without the
				// azuj(1) step.
				if (component == this.aztx())
				{
					break;
				}
				if (component.ReadContentType() == 0 && component.GetPreservedToken().Shape() == CssTokenType.WhitespaceToken)
				{
					count += 1;
				}
				else
				{
					// The first non-whitespace component is followed by azuj(1), the same call the
					// other methods make when not consuming, and it ends the run.
					this.azuj(1);
					break;
				}
				if (this.azub())
				{
					return count;
				}
			}
		}
		return count;
	}

	internal bool IsAtEndIgnoringWhitespace()
	{
		if (this.azub())
		{
			return true;
		}
		// Reads azty() from index azud() onward without calling azuf(), so the position is
		// unchanged; an empty remainder counts as the end.
		for (int i = this.azud(); i < this.azty().Count; i++)
		{
			ComponentValue component = this.azty()[i];
			if (component.ReadContentType() != 0)
			{
				return false;
			}
			if (component.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
			{
				return false;
			}
		}
		return true;
	}

	internal bool IsEndOfDeclaration()
	{
		ComponentValue component = this.azui(1);
		// A missing look-ahead counts as the end, just as a semicolon does.
		return component == null || (component.ReadContentType() == 0 && component.GetPreservedToken().Shape() == CssTokenType.SemicolonToken);
	}

	internal bool HasImportant()
	{
		// True for any Stopper other than the enum's zero value.
		return this.PeekStopper() != 0;
	}

	internal Stopper PeekStopper()
	{
		// Looks up to three components ahead through azui and never consumes.
		ComponentValue component = this.azui(1);
		if (component == null)
		{
			return Stopper.Eof;
		}
		if (component.ReadContentType() == 0 && component.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
		{
			return Stopper.Semicolon;
		}
		if (component.ReadContentType() != 0)
		{
			return Stopper.None;
		}
		if (component.GetPreservedToken().Shape() != CssTokenType.DelimToken)
		{
			return Stopper.None;
		}
		// Only a delimiter whose abyy() value is 33 can start the marker; any other delimiter
		// reports None rather than Eof.
		if (((DelimToken)component.GetPreservedToken()).abyy() != 33)
		{
			return Stopper.None;
		}
		ComponentValue next = this.azui(2);
		if (next == null)
		{
			return Stopper.None;
		}
		if (next.ReadContentType() != 0)
		{
			return Stopper.None;
		}
		// At most one whitespace token may sit between the delimiter and the identifier. The name
		// match ignores case.
		if (next.GetPreservedToken().Shape() == CssTokenType.WhitespaceToken)
		{
			ComponentValue afterWhitespace = this.azui(3);
			if (afterWhitespace == null)
			{
				return Stopper.None;
			}
			if (afterWhitespace.ReadContentType() != 0)
			{
				return Stopper.None;
			}
			if (afterWhitespace.GetPreservedToken().Shape() != CssTokenType.IdentifierToken)
			{
				return Stopper.None;
			}
			string value = ((IdentifierToken2)afterWhitespace.GetPreservedToken()).GetName();
			if (string.Equals("important", value, StringComparison.OrdinalIgnoreCase))
			{
				return Stopper.Important;
			}
			return Stopper.None;
		}
		else
		{
			if (next.GetPreservedToken().Shape() != CssTokenType.IdentifierToken)
			{
				return Stopper.None;
			}
			string value2 = ((IdentifierToken2)next.GetPreservedToken()).GetName();
			if (string.Equals("important", value2, StringComparison.OrdinalIgnoreCase))
			{
				return Stopper.Important;
			}
			return Stopper.None;
		}
	}
}
