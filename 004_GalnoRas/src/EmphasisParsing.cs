/*
 * Holds the state for emphasis parsing. DelimiterRun records a delimiter kind, a start position
 * and a run length, with '*' and '_' as the delimiter characters. DelimiterParser keeps the source
 * text, the target elements, a locator, a stack of runs, the first and last styled runs, and a
 * position that starts at 0.
 */
using System.Collections.Generic;

internal static partial class EmphasisParsing
{
	internal sealed partial class DelimiterRun
	{
		/// <summary>
		/// Position -1 keeps this sentinel away from every real text index.
		/// </summary>
		public static readonly DelimiterRun None = new DelimiterRun(DelimiterKind.None, -1, 0);

		public static readonly char[] DelimiterChars = new char[2] { '*', '_' };

		private DelimiterKind kind;

		private int position;

		private int length;

		public DelimiterRun(DelimiterKind delimiterKind, int startPosition, int runLength)
		{
			SetKind(delimiterKind);
			SetPosition(startPosition);
			SetLength(runLength);
		}
	}

	private sealed partial class DelimiterParser
	{
		private readonly Stack<DelimiterRun> delimiters;

		private readonly string text;

		private readonly ElementCollection2 elements;

		private readonly IResourceLocator resourceLocator;

		private StyledTextRun firstRun;

		private StyledTextRun lastRun;

		private int position;

		public DelimiterParser(string sourceText, ElementCollection2 targetElements, IResourceLocator locator)
		{
			text = sourceText;
			elements = targetElements;
			resourceLocator = locator;
			delimiters = new Stack<DelimiterRun>();
			firstRun = null;
			lastRun = null;
			SetPosition(0);
		}
	}
}
