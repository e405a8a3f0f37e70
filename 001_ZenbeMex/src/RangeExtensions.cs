/*
 * Extension helpers that wrap a string's characters in a cursor, and turn a first/last segment
 * pair into a sequence spanning both.
 */
using System;

internal static class RangeExtensions
{
	public static CharCursor ToTextSpan(this string s)
	{
		ArraySpan<char> span = ArrayUtils.AsSpan(s);
		return new CharCursor(in span);
	}
	
	public static ByteSequence2<T> ToSequence<T>([ParameterNames(new string[] { "First", "Last" })] this in EndpointPair<CharSequenceBase<T>, CharSequenceBase<T>> tpl)
	{
		EndpointPair<CharSequenceBase<T>, CharSequenceBase<T>> pair = tpl;
		CharSequenceBase<T> first = pair.Item1;
		CharSequenceBase<T> last = pair.Item2;
		// Start offset 0 covers all of the first segment, and the end offset is the last segment's
		// full length, so the sequence covers that one entirely too.
		return new ByteSequence2<T>(first, 0, last, last.GetSegment().GetLength());
	}
}
