/*
 * Walks two word cursors in step, this one over the target nodes from startParagraph and source,
 * and rebuilds the target's text as new runs that take the source's run formatting. Characters
 * gather in pendingText. FlushRun moves them into runText for a new run inserted before the
 * original run, starting another new run whenever formatting or the enclosing tag changes.
 * Paragraph and table boundaries suspend or resume the copying and apply paragraph formatting.
 * After the walk, original runs whose text was taken over are removed, and lastParagraph can take
 * formatSource's paragraph and mark properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class ParagraphRunMerger : WordCursor
{
	/// <summary>
	/// Attributes with these keys are ignored when comparing run formatting, so runs that differ
	/// only in them continue the same new run.
	/// </summary>
	private static readonly int[] IgnoredRunAttributes = new int[3] { 30, 40, 265 };

	private readonly Paragraph lastParagraph;

	private readonly ParagraphRunCollector source;

	/// <summary>
	/// Characters waiting for the open new run; OnTableBoundary swaps this builder with nextText,
	/// so the two trade roles.
	/// </summary>
	private StringBuilder pendingText = new StringBuilder();

	private StringBuilder nextText = new StringBuilder();

	private readonly StringBuilder runText = new StringBuilder();

	private readonly List<Run> consumedRuns = new List<Run>();

	/// <summary>
	/// The new run being filled from runText; it is null when no new run is open.
	/// </summary>
	private Run currentRun;

	/// <summary>
	/// The original run the current characters come from; new runs are inserted before it.
	/// </summary>
	private Run sourceRun;

	private Run lastRun;

	/// <summary>
	/// While true, character, word-break and field-end events are ignored and the walk only follows
	/// boundaries.
	/// </summary>
	private bool suspended;

	private ParagraphRunMerger(IEnumerable<Node> nodes, Paragraph startParagraph, Paragraph lastParagraph, ParagraphRunCollector source)
		: base(nodes, startParagraph)
	{
		this.lastParagraph = lastParagraph;
		this.source = source;
	}

	internal static void MergeParagraphs(IEnumerable<Node> nodes, Paragraph startParagraph, Paragraph lastParagraph, ParagraphRunCollector source, Paragraph formatSource)
	{
		new ParagraphRunMerger(nodes, startParagraph, lastParagraph, source).Merge(formatSource);
	}

	private void Merge(Paragraph formatSource)
	{
		// Each step advances both cursors. A paragraph in this cursor formats the previous
		// paragraph and resumes copying, and a table break merges table formatting. Otherwise text
		// is flushed, and copying is suspended when source reaches a paragraph, until this cursor
		// reaches one too.
		while (MoveNext())
		{
			if (IsParagraphKind())
			{
				Paragraph paragraph = (source.IsParagraphKind() ? source.GetPreviousParagraph() : source.GetCurrentParagraph());
				ApplyPreviousFormat(paragraph);
				Resume();
				source.Deactivate();
			}
			else if (IsTableBreak())
			{
				MergeTableFormat(GetCurrentTable(), source.GetCurrentTable());
			}
			else if (!suspended)
			{
				FlushRun(source.Current(), false);
				if (source.IsParagraphKind())
				{
					Suspend();
					source.Activate();
				}
			}
		}
		// Open runs are closed and the last original run is trimmed before the consumed originals
		// are removed.
		FinishRuns();
		RemoveConsumedRuns();
		if (formatSource != null)
		{
			ApplyParagraphFormat(lastParagraph, formatSource.GetParagraphProperties(), formatSource.GetMarkProperties());
		}
		// A current paragraph other than lastParagraph takes the source's current paragraph
		// properties, without mark properties.
		if (GetCurrentParagraph() != null && GetCurrentParagraph() != lastParagraph && source.GetCurrentParagraph() != null)
		{
			ApplyParagraphFormat(GetCurrentParagraph(), source.GetCurrentParagraph().GetParagraphProperties(), null);
		}
	}

	private void ApplyPreviousFormat(Paragraph paragraph)
	{
		if (GetPreviousParagraph() != null)
		{
			PropertyBag4 properties = paragraph?.GetParagraphProperties();
			ApplyParagraphFormat(GetPreviousParagraph(), properties, source.Current());
		}
	}

	private bool MoveNext()
	{
		// Stops when either cursor runs out. If either cursor is at a table break, the previous
		// paragraph is formatted, copying is suspended and both cursors are moved to a table
		// break.
		if (!source.AdvanceToken())
		{
			return false;
		}
		if (!AdvanceToken())
		{
			return false;
		}
		if (!source.IsTableBreak() && !IsTableBreak())
		{
			return true;
		}
		Paragraph paragraph = source.GetPreviousParagraph() ?? source.GetCurrentParagraph();
		ApplyPreviousFormat(paragraph);
		Suspend();
		return SkipToTableBreak(source) && SkipToTableBreak(this);
	}

	private static bool SkipToTableBreak(WordCursor cursor)
	{
		// A cursor that has a next word must already be at the table break; otherwise it advances
		// until it reaches one, returning false if the tokens end first.
		if (cursor.HasNextWord())
		{
			return cursor.IsTableBreak();
		}
		while (!cursor.IsTableBreak())
		{
			if (!cursor.AdvanceToken())
			{
				return false;
			}
		}
		return true;
	}

	private void FlushRun(PropertyBag4 properties, bool close)
	{
		// A new run starts when none is open, when its formatting differs from source's beyond the
		// ignored attributes, or when it and the original run sit in different tags; with no
		// pending text, no new run is made.
		if (currentRun == null || !currentRun.GetRunProperties().EqualsIgnoring(properties, IgnoredRunAttributes) || InDifferentTags(currentRun, sourceRun))
		{
			CommitRunText();
			if (pendingText.Length == 0)
			{
				currentRun = null;
				return;
			}
			// Combines the source formatting with the original run's formatting and places the run
			// before the original; inside a structured document tag, the tag's content properties
			// are combined the same way.
			currentRun = new Run(sourceRun.Document, string.Empty, CombineFormat(properties, sourceRun.GetRunProperties()));
			sourceRun.AddBefore(currentRun);
			if (sourceRun.ParentNode.NodeType == NodeType.StructuredDocumentTag)
			{
				StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag)sourceRun.ParentNode;
				structuredDocumentTag.SetContentProperties(CombineFormat(properties, structuredDocumentTag.GetContentProperties()));
			}
		}
		if (pendingText.Length != 0)
		{
			runText.Append(pendingText);
			ClearPending();
		}
		// A close request or a paragraph node ends the new run after its text is written.
		if (close || IsParagraphNode())
		{
			CommitRunText();
			currentRun = null;
		}
	}

	private static PropertyBag4 CombineFormat(PropertyBag4 properties, PropertyBag4 baseProperties)
	{
		return MergeFormat(properties, baseProperties, true);
	}

	private void FinishRuns()
	{
		// When lastRun is already the source run, that run keeps only its text from the current
		// position on; otherwise switching marks it as consumed.
		if (!SwitchSourceRun(lastRun))
		{
			TrimSourceRun();
		}
		sourceRun = null;
		lastRun = null;
		CommitRunText();
		currentRun = null;
		ClearPending();
		nextText.Length = 0;
	}

	private void CommitRunText()
	{
		if (currentRun != null)
		{
			currentRun.Text = runText.ToString();
			runText.Length = 0;
		}
	}

	private void TrimSourceRun()
	{
		if (sourceRun != null)
		{
			// For example, text "abcdef" at position 2 keeps "cdef".
			sourceRun.Text = sourceRun.Text.Substring(GetPosition(), sourceRun.Text.Length - GetPosition());
		}
	}

	private void ResumeWithCurrentChar()
	{
		if (IsRunNode())
		{
			AppendNextChar(GetCurrentRun().Text[GetPosition()]);
		}
	}

	private void ClearPending()
	{
		pendingText.Length = 0;
	}

	private void RemoveConsumedRuns()
	{
		foreach (Run item in consumedRuns)
		{
			item.Remove();
		}
	}

	private void Suspend()
	{
		if (!suspended)
		{
			// Finishing runs before the flag is set closes the open run with the text gathered so
			// far.
			FinishRuns();
			suspended = true;
		}
	}

	private void Resume()
	{
		if (suspended)
		{
			// On resume, the character at the current position is queued in nextText so that it is
			// not lost.
			ResumeWithCurrentChar();
			suspended = false;
		}
	}

	protected override void OnFieldEnd()
	{
		if (!suspended)
		{
			FlushRun(source.Current(), true);
		}
	}

	protected override void OnCharAppended(char character)
	{
		if (!suspended)
		{
			SwitchSourceRun(GetCurrentRun());
			pendingText.Append(character);
		}
	}

	protected override void OnWordBreak(char character)
	{
		if (!suspended)
		{
			AppendNextChar(character);
		}
	}

	private void AppendNextChar(char character)
	{
		nextText.Append(character);
		lastRun = GetCurrentRun();
	}

	protected override void OnTableBoundary()
	{
		if (!suspended)
		{
			SwitchSourceRun(lastRun);
			lastRun = null;
			ClearPending();
			StringBuilder stringBuilder = pendingText;
			pendingText = nextText;
			nextText = stringBuilder;
		}
	}

	private bool SwitchSourceRun(Run run)
	{
		// Returns false when the run is unchanged. Otherwise the previous original run is queued
		// for removal, and the open new run is closed first if the style or tag differs.
		if (sourceRun == run)
		{
			return false;
		}
		if (sourceRun != null)
		{
			consumedRuns.Add(sourceRun);
		}
		if (sourceRun != null && run != null && (sourceRun.GetRunProperties().GetStyle() != run.GetRunProperties().GetStyle() || InDifferentTags(sourceRun, run)))
		{
			FlushRun(source.Current(), true);
		}
		sourceRun = run;
		return true;
	}

	private static bool InDifferentTags(Node first, Node second)
	{
		// Runs with different parents count as being in different tags when either parent is a
		// structured document tag; runs with the same parent never do.
		if (first.ParentNode != second.ParentNode)
		{
			if (first.ParentNode.NodeType != NodeType.StructuredDocumentTag)
			{
				return second.ParentNode.NodeType == NodeType.StructuredDocumentTag;
			}
			return true;
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool HasNextWord()
	{
		return false;
	}
}
