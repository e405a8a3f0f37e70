/*
 * Lays out a cell's text as lines. The constructor stores the area, spacing and tab stops and
 * derives reading and actual alignment from the format. SplitLines breaks the context's runs at
 * newlines into text and break runs, stores them back, then calls PrepareDocument, ApplyTabStops,
 * ResetState and ApplyDocument in that order. Static helpers cut runs further with pooled regular
 * expressions chosen by gvx mode, and format tests decide justification and distribution.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Security;

/// <summary>
/// Abstract base class for all lines in long text
/// </summary>
internal abstract class TextLayoutBase
{
	protected float availableWidth = 0;
	protected float AvailableHeight = 0;
	internal float OffsetX = 0;
	internal float OffsetY = 0;
	protected Alignment8 actualAlignment; //Represents Actual Line Alignment
	protected Alignment8 TextAlignment; //Represents Reading Line Alignment
	internal System.Collections.ArrayList lines;
	internal ReportVisitor visitor;
	protected LayoutContext context;
	protected bool   contextFlag;
	protected float spacing;
	protected double[] tabStops;
	internal bool justifyLastLine; //If true, justifies the line at last.
	internal RenderOptions5 renderOptions;

	protected abstract void ApplyDocument(LayoutContext document);
	[Toggle(true)]
	protected abstract void ApplyTabStops(double[] stops);
	protected abstract float MeasureSpan(double value, float size);
	[Toggle(true)]
	internal abstract void ApplyFormat(DrawingGroup group);
	protected abstract void ResetState();

	protected bool[] stateFlags = new bool[1];

	protected TextLayoutBase( LayoutContext layoutContext, float width, float height, float lineSpacing, double[] stops )
	{
		spacing = lineSpacing;
		tabStops = stops;
		context = layoutContext;
		lines = new ArrayList();

		availableWidth = width;
		AvailableHeight = height;

		this.InitTextAlignment(layoutContext);
		this.InitActualAlignment(layoutContext);

		contextFlag = layoutContext.vbi;
	}

	protected static float Dpi = DpiHelper.GetDpi();
	internal static float ScaleRatio = 0.67f;

	/// <summary>
	/// Each pattern is built once per process; ScanMatches and TokenizeRuns act on whether groups 1
	/// and 2 matched.
	/// </summary>
	private static readonly Regex LinkPattern = new Regex(StringPool.Lookup(-188081058));
	private static readonly Regex CharPattern = new Regex(StringPool.Lookup(-188080913));
	private static readonly Regex MixedPattern = new Regex(StringPool.Lookup(-188081001));
	private static readonly Regex WordPattern = new Regex(StringPool.Lookup(-188080287));
	private static readonly Regex ReversePattern = new Regex(StringPool.Lookup(-188080154));
	private static readonly Regex WordSplitPattern = new Regex(StringPool.Lookup(-188080570));

	internal void SplitLines()
	{
		TextRun2 run;
		string text;
		TextRun2 segment;

		ArrayList result = new ArrayList();

		for (int index = 0; index < context.vdk().Count; index++)
		{
			run = (TextRun2)context.vdk()[index] ;
			
			// Null or empty runs are kept unchanged in their slot.
			if (run == null || run.bggv == null || run.bggv.Length == 0)
			{
				result.Add(run);
				continue;
			}

			// Carriage returns become spaces, so a CRLF pair splits once at the LF: "a\r\nb" gives
			// "a ", a break run, then "b".
			text = run.bggv.Replace('\r', ' ');
			int newLine = text.IndexOf( '\n' );

			while ( newLine >= 0 )
			{
				segment = new TextRun2();
				segment.bggw = run.bggw;
				segment.bggv = text.Substring(0, newLine);
				
				// With bmkt() set, trailing whitespace is trimmed. A piece that becomes empty is
				// dropped, but its break run is still added.
				if (context.vcp().bmkt()) 
				{
					segment.bggv = segment.bggv.TrimEnd(null);
				}

				if (segment.bggv.Length > 0) {
					result.Add(segment);
				}
				
				TextRun2 lineBreak = new TextRun2();
				lineBreak.bggw = run.bggw;
				lineBreak.bggv = string.Empty;
				// Each newline yields an empty kind-16 run with the source font; pieces before a
				// newline keep the default kind.
				lineBreak.bggy = (RunKind)16;
				result.Add(lineBreak);

				text = text.Substring(newLine + 1);
				newLine = text.IndexOf('\n');
			}

			// The remainder after the last newline is kept when non-empty, and also for the final
			// run even if empty. It is the only piece that keeps the source run's kind.
			if (text.Length > 0 || index == context.vdk().Count - 1)
			{
				segment = new TextRun2();
				segment.bggv = text;
				segment.bggw = run.bggw;
				segment.bggy = run.bggy;
				result.Add( segment);
			}
		}

		// The context holds the split runs before the subclass hooks run.
		context.vcn( result );

		PrepareDocument(context);

		ApplyTabStops(tabStops);
		ResetState();
		ApplyDocument(context);
	}

	private void InitActualAlignment(LayoutContext layoutContext)
	{
		actualAlignment = layoutContext.vcp().bmks();
	}

	private void InitTextAlignment(LayoutContext layoutContext)
	{
		TextAlignment = layoutContext.vct();
		Alignment8 alignment;
		// At rotation 90, vertical Top maps to Right and Bottom to Left; at -90 the mapping is
		// reversed; other vertical values pass through. Unrotated Fill becomes Left.
		if (layoutContext.vcp().bmkq() == 90)
		{
			alignment = layoutContext.vcp().bmks();
			if ( alignment == Alignment8.Top)
			{
				TextAlignment = Alignment8.Right;
			}
			else if ( alignment == Alignment8.Bottom )
			{
				TextAlignment = Alignment8.Left;
			}
			else
			{
				TextAlignment = layoutContext.vcp().bmks();
			}
		}
		else if (layoutContext.vcp().bmkq() == -90)
		{
			alignment = layoutContext.vcp().bmks();
			if ( alignment == Alignment8.Top )
			{
				TextAlignment = Alignment8.Left;
			}
			else if (alignment == Alignment8.Bottom)
			{
				TextAlignment = Alignment8.Right;
			}
			else
			{
				TextAlignment = layoutContext.vcp().bmks();
			}
		}
		else
		{
			alignment = TextAlignment ;
			if ( alignment == Alignment8.Fill )
			{
				TextAlignment = Alignment8.Left;
			}
			else if (alignment == Alignment8.Justify) 
			{
				TextAlignment = Alignment8.Justify;
			}
		}
	}

	protected virtual void PrepareDocument(LayoutContext layoutContext)
	{
	}

	internal static float MeasureWidth(double value, float size)
	{
		return FontMeasure.zrw(value, size);
	}
	
	internal static float MeasureHeight(double value, float size)
	{
		return FontMeasure.zrx(value, size);
	}

	/// <summary>
	/// Unknown modes fall back to the character pattern.
	/// </summary>
	private static Regex GetPattern(gvx mode)
	{
		Regex pattern;
		switch ( mode )
		{
			case gvx.Char:
				pattern = CharPattern;
				break;
			case gvx.Mixed:
				pattern = MixedPattern;
				break;
			case gvx.Word:
				pattern = WordPattern;
				break;
			default:
				pattern = CharPattern;
				break;
		}
		return pattern;
	}

	/// <summary>
	/// 从指定偏移量开始遍历字符串，统计行数，记录每行的起点
	/// </summary>
	internal static void ScanMatches(string text, gvx mode, bool reverse, int maxCount, IntList positions)
	{
		// Empty text records no positions.
		int length = text.Length;
		if (length < 1)
		{
			return;
		}
		int position = 0;
		int count = 0;
		// Matches are taken back to back from position; a failed match ends the scan.
		while (position < length)
		{
			Match match;
			if (reverse)
			{
				match = ReversePattern.Match(text, position);
			}
			else
			{
				match = GetPattern(mode).Match(text, position);
			}
			if (!match.Success)
			{
				break;
			}
			position += match.Length;
			// No position is recorded at the very end. If the final match has group 1 and
			// something is already recorded, the last recorded position is popped.
			if (position == length)
			{
				if (count > 0 && match.Groups[1].Success)
				{
					positions.Pop();
				}
				break;
			}
			// A group-1 match is recorded only when nothing has been recorded yet and skips the
			// maxCount check; later ones are passed over.
			if (match.Groups[1].Success)
			{
				if (count < 1)
				{
					positions.Add(position);
					count++;
				}
				continue;
			}
			positions.Add(position);
			count++;
			// A maxCount of zero or less means no limit; a maxCount of 2 stops after the second
			// recorded position.
			if (maxCount > 0 && count >= maxCount)
			{
				break;
			}
		}
	}

	internal static void TokenizeRuns(System.Collections.ArrayList runs, bool underlineAll)
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		TextRun2 token;
		int index, position;
		System.Text.RegularExpressions.Match match;

		bool inLink = false;
		for (index = 0; index < runs.Count; index ++)
		{
			TextRun2 run = (TextRun2) runs[index];
			FontSpec font = run.bggw;
			int length = run.bggv.Length;
			
			position = 0;
			while (position < length)
			{
				// Each pass matches against the rest of the text, and the match becomes one token
				// with the run's font but not its kind.
				match = LinkPattern.Match( run.bggv.Substring(position));
				position += match.Length ;
				token = new TextRun2();

				if (match.Groups[1].Success) // 判断是否是热链接
				{
					// On entering a link, a preceding token that starts with the pooled prefix
					// also gets bit 32.
					if (!inLink)
					{
						if (result.Count > 0)
						{
							TextRun2 previous = (TextRun2) result[result.Count - 1];
							if (previous.bggv.StartsWith(StringPool.Lookup(-187749581)))
							{
								previous.bggy |= (RunKind)32;
							}
						}
					}
					// inLink stays set only while consecutive tokens are links; any other token
					// clears it.
					inLink = true;
					token.bggy |= (RunKind)32;
				}
				else
				{
					inLink = false;
				}
				if (match.Groups[2].Success && underlineAll)
				{
					token.bggy |= (RunKind)32; // 所有的语句块都下划线
				}
				token.bggv = match.Value;
				token.bggw = font;
				result.Add( token );
			}
		}
		// The list is rewritten in place, so callers see the tokens through the same list.
		runs.Clear();
		runs.AddRange( result );
	}

	internal static void ExpandSymbols(System.Collections.ArrayList runs)
	{
		TextRun2 run;
		int index;
		TextRun2 symbol;
		ArrayList result = new ArrayList();
		for (index = 0; index < runs.Count; index++)
		{
			run = (TextRun2) runs[index];
			// Kind-1 runs pass through whole. Other runs become one run per range from qsj, with
			// text from qsk at the range start, keeping font and kind.
			if (run.bggy == (RunKind)1)
			{
				result.Add(run);
				continue;
			}
			foreach (IndexRange2 range in CharMapper.qsj().qsj(run.bggv))
			{
				symbol = new TextRun2();
				symbol.bggv = CharMapper.qsj().qsk(range.Start);
				symbol.bggw = run.bggw;
				symbol.bggy = run.bggy;
				result.Add(symbol);
			}
		}
		runs.Clear();
		runs.AddRange(result);
	}

	internal static void SplitWords(System.Collections.ArrayList runs, bool reverse)
	{
		// Character mode without the reverse-pattern override.
		TextLayoutBase.SplitByPattern(runs, gvx.Char, reverse, false);
	}

	internal static void SplitByPattern(System.Collections.ArrayList runs, gvx mode, bool reverse, bool useReversePattern)
	{
		TextRun2 run;
		int position;
		int index;
		System.Text.RegularExpressions.Match match;
		TextRun2 piece;
		ArrayList result = new ArrayList();
		for (index = 0; index < runs.Count; index++)
		{
			run = (TextRun2) runs[index];

			// Only kind-8 runs with text are split.
			if (run.bggy != (RunKind) 8)
			{
				result.Add( run);
				continue;
			}
			if (run.bggv == null || run.bggv.Length == 0)
			{
				result.Add(run);
				continue;
			}

			System.Collections.ArrayList pieces = new System.Collections.ArrayList();

			FontSpec font = run.bggw;
			int length = run.bggv.Length;
			
			position = 0;
			while (position < length)
			{
				// Either flag picks ReversePattern, but only reverse flips the piece order within
				// the run.
				if (reverse || useReversePattern)
				{
					match = ReversePattern.Match(run.bggv, position);
				}
				else
				{
					match = TextLayoutBase.GetPattern(mode).Match(run.bggv, position);
				}
				// Text after a failed match goes into no piece.
				if (!match.Success)
				{
					break;
				}
				piece = new TextRun2();
				piece.bggv = match.Value;
				piece.bggw = font;
				piece.bggy = run.bggy;
				pieces.Add(piece);
				position += match.Length;
			}
			if (reverse)
			{
				pieces.Reverse();
			}
			result.AddRange(pieces);
		}
		runs.Clear();
		runs.AddRange(result);
	}
	
	/// <summary>
	/// Returns consecutive WordSplitPattern matches from the start, stopping at the first failed
	/// match; empty text gives an empty list.
	/// </summary>
	internal static System.Collections.ArrayList ExtractWords(string text)
	{
		System.Collections.ArrayList words = new System.Collections.ArrayList();
		int length = text.Length;
		int position = 0;
		while (position < length)
		{
			System.Text.RegularExpressions.Match match = WordSplitPattern.Match(text, position);
			if (!match.Success)
			{
				break;
			}
			words.Add(match.Value);
			position += match.Length;
		}
		return words;
	}

	internal static bool RequiresJustification(CellFormat7 format)
	{
		// A Fill value from bmkr() returns false before anything else is checked.
		if (format.bmkr() == Alignment8.Fill)
		{
			return false;
		}
		// bmkt(), Justify or Distributed in either alignment, or bmkq() of 255 each make the
		// result true.
		if (format.bmkt() || format.bmks() == Alignment8.Justify || format.bmks() == Alignment8.Distributed || format.bmkr() == Alignment8.Justify || format.bmkr() == Alignment8.Distributed || format.bmkq() == 255)
		{
			return true;
		}
		return false;
	}

	internal static bool HasDistributedEnd(CellFormat7 format)
	{
		return (format.bmkr() == Alignment8.Distributed);
	}

	internal static bool HasDistributedStart(CellFormat7 format)
	{
		return (format.bmks() == Alignment8.Distributed);
	}

	protected bool UsesAlternateStyle()
	{
		// A null renderOptions gives false.
		if (this.context.vcp().bmlj() && this.renderOptions != null && this.renderOptions.bnfs() == gvx.Word)
		{			
			return true;
		}
		
		return false;
	}
}
