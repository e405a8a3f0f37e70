/*
 * RangeChain records a bracketed run of component values: an opening punctuator, the segments
 * inside it, and an optional matching closing punctuator. The constructor fixes the start. Callers
 * fill the segment list returned by GetSegments and may then call SetEnd, which accepts only the
 * token type CssParser pairs with the start. GetTarget and ToString cover the text through the end
 * if one is set, otherwise through the last segment.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class RangeChain : IHasTarget
{
	private readonly PunctuatorToken start;

	private readonly List<ComponentValueItem> segments;

	private PunctuatorToken end;

	internal RangeChain(PunctuatorToken startToken)
	{
		if (startToken == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678573223));
		}
		// Non-block starts and function tokens are refused, so only block-opening punctuators can
		// start a chain.
		if (CssParser.IsNonBlockStart(startToken.GetTokenType()) || startToken.GetTokenType() == CssTokenType.FunctionToken)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678573244), (object)startToken, StringTable.Lookup(678573193));
		}
		start = startToken;
		segments = new List<ComponentValueItem>();
	}

	internal PunctuatorToken GetStart()
	{
		return start;
	}

	/// <summary>
	/// The live list is returned, and callers add segments to it directly.
	/// </summary>
	public List<ComponentValueItem> GetSegments()
	{
		return segments;
	}

	internal PunctuatorToken GetEnd()
	{
		return end;
	}

	internal void SetEnd(PunctuatorToken endToken)
	{
		if (endToken == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678573301));
		}
		// The end must be the exact counterpart of the start's type, so mismatched pairs throw
		// before anything is stored.
		if (endToken.GetTokenType() != CssParser.GetMatchingToken(start.GetTokenType()))
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678573250), (object)endToken.GetTokenType(), (object)start.GetTokenType()), StringTable.Lookup(678573176));
		}
		end = endToken;
	}

	/// <summary>
	/// Runs from the start token's first character to the end token's last. Without an end it stops
	/// at the last segment. With neither an end nor segments, indexing at Count - 1 throws.
	/// </summary>
	public StringSlice GetTarget()
	{
		if (GetEnd() != null)
		{
			return StringSlice.CreateBetween(GetStart().GetTarget().GetSource(), GetStart().GetTarget().GetStart(), GetEnd().GetTarget().GetEnd());
		}
		return StringSlice.CreateBetween(GetStart().GetTarget().GetSource(), GetStart().GetTarget().GetStart(), segments[segments.Count - 1].GetTarget().GetEnd());
	}

	public override string ToString()
	{
		// The builder is rented from StringBuilderPool, and ReturnBuilder both yields the text and
		// puts the builder back, so it is not touched afterwards.
		StringBuilder stringBuilder = StringBuilderPool.RentBuilder();
		stringBuilder.Append(start.ToChar());
		foreach (ComponentValueItem item in segments)
		{
			stringBuilder.Append(item.ToString());
		}
		if (end != null)
		{
			stringBuilder.Append(end.ToChar());
		}
		return StringBuilderPool.ReturnBuilder(stringBuilder);
	}
}
