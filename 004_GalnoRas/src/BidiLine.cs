/*
 * Splits text into lines at paragraph separators and lays out each line with the Unicode
 * bidirectional algorithm. The result is either a visual display string or a list of segments
 * tagged with their level. Every path runs Prepare: Normalize decomposes and recomposes the text
 * and records whether Arabic or non-spacing marks occur, ResolveBaseLevel picks the paragraph
 * level, and ResolveLevels gives each character a class and a level in the entries array.
 * GetDisplayText then shapes, reorders and mirrors, while GetSegments and ResolveSegments group
 * characters by level instead. displayText and segments act as caches, and ResolveSegments clears
 * both.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class BidiLine
{
	/// <summary>
	/// Line text as given, without its line ending; Normalize starts again from it on every
	/// Prepare.
	/// </summary>
	private readonly string originalText;

	/// <summary>
	/// Normalized text, replaced by the shaped text when Arabic is shaped; entries is indexed by
	/// its positions, not by those of originalText.
	/// </summary>
	private string workingText;

	/// <summary>
	/// Cached visual result of GetDisplayText, without the line ending; when it holds no text, it
	/// is rebuilt.
	/// </summary>
	private string displayText;

	private string lineEnding;

	/// <summary>
	/// Paragraph embedding level: presetLevel when that is not -1, otherwise set to 1 by
	/// ResolveBaseLevel when right-to-left text comes first.
	/// </summary>
	private byte baseLevel;

	/// <summary>
	/// A value of -1 means the base level is detected from the first strong character; any other
	/// value is used directly.
	/// </summary>
	private readonly int presetLevel;

	private readonly IColumnSorter sorter;

	/// <summary>
	/// One entry per working-text character, holding the character, its bidi class (PendingNode)
	/// and its level (CurrentIndex); reordering swaps entries in place.
	/// </summary>
	private CharEntry[] entries;

	/// <summary>
	/// Set by DecomposeText; it decides whether Arabic is shaped and whether the AL pass in
	/// ResolveWeakTypes runs.
	/// </summary>
	private bool hasArabic;

	private bool hasNonSpacingMarks;

	/// <summary>
	/// Level groups built by BuildSegments, where GetName is the text and GetNumber the level; null
	/// until GetSegments or ResolveSegments builds it.
	/// </summary>
	private IList<ValueHolder2> segments;

	/// <summary>
	/// Through FindRunLimit, these classes decide how far a terminator run extends in
	/// ResolveWeakTypes and a neutral run extends in ResolveNeutralTypes.
	/// </summary>
	private readonly BidiClass[] terminatorClasses;

	private readonly BidiClass[] neutralClasses;

	public static IList<BidiLine> Split(string text)
	{
		return SplitLines(text, null, null);
	}

	public static IList<BidiLine> Split(string text, IIndexLocator locator)
	{
		return SplitLines(text, locator, null);
	}

	/// <summary>
	/// Cuts text at characters of class ParagraphSeparator, keeping each separator, or a CR LF
	/// pair, as the line's ending rather than its text. For "a\n\nb" it yields "a" with "\n", ""
	/// with "\n" and "b" with no ending. Empty text yields an empty list, and a trailing separator
	/// adds no empty line after it. The locator, if given, sees the lines built so far and the new
	/// text and supplies a level; without it the level is -1.
	/// </summary>
	public static IList<BidiLine> SplitLines(string text, IIndexLocator locator, IColumnSorter columnSorter)
	{
		IList<BidiLine> list = new List<BidiLine>();
		StringBuilder stringBuilder = new StringBuilder();
		string lineBreak = "";
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (CharacterProperties.GetCategory(c) == BidiClass.ParagraphSeparator)
			{
				lineBreak += c;
				// Only a CR directly followed by LF is folded into one ending; the pre-increment
				// also keeps the main loop from reading the LF again.
				if (i + 1 < text.Length && text[i] == '\r' && text[i + 1] == '\n')
				{
					lineBreak += text[++i];
				}
			}
			else
			{
				stringBuilder.Append(c);
			}
			// Keeps accumulating until a break is seen or the last character is consumed, so the
			// final line is flushed even without an ending.
			if (lineBreak == "" && i + 1 != text.Length)
			{
				continue;
			}
			string lineText = stringBuilder.ToString();
			int level = ((locator != null) ? locator.IndexOf(list, lineText) : (-1));
			BidiLine item = new BidiLine(lineText, level, columnSorter);
			item.SetLineEnding(lineBreak);
			list.Add(item);
			stringBuilder.Length = 0;
			lineBreak = "";
		}
		return list;
	}

	public static bool ContainsLineBreak(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (CharacterProperties.GetCategory(text[i]) == BidiClass.ParagraphSeparator)
			{
				return true;
			}
		}
		return false;
	}

	public string GetOriginalText()
	{
		return originalText;
	}

	public string GetLineEnding()
	{
		return lineEnding;
	}

	public void SetLineEnding(string ending)
	{
		lineEnding = ending;
	}

	/// <summary>
	/// Builds the visual string lazily: Prepare with visual layout shapes and reorders the text,
	/// and then the direction control characters are stripped because they only steered level
	/// resolution. The line ending is appended on every call and is not cached.
	/// </summary>
	public string GetDisplayText()
	{
		if (!TextUtilities.HasText(displayText))
		{
			Prepare(canonicalOnly: false, visual: true);
			RemoveDirectionMarks();
		}
		string result = displayText;
		if (lineEnding != "")
		{
			result += lineEnding;
		}
		return result;
	}

	/// <summary>
	/// Builds the logical, unreordered level groups on first use; with visual false, ResolveLevels
	/// calls BuildSegments instead of reordering.
	/// </summary>
	public ICollection<ValueHolder2> GetSegments()
	{
		if (segments == null)
		{
			Prepare(canonicalOnly: false, visual: false);
		}
		return segments;
	}

	public byte GetBaseLevel()
	{
		return baseLevel;
	}

	/// <summary>
	/// Rebuilds segments with canonical-only decomposition, tags numeric ones, pulls their levels
	/// toward their neighbours and merges equal neighbours. It then reverses the run order when the
	/// parity of the lowest level differs from forceRTLMode. Example: levels 1 and 2 give lowest 1,
	/// which is odd, so with forceRTLMode false the segments are reordered. Both caches are cleared
	/// afterwards, so the next GetDisplayText or GetSegments recomputes from originalText.
	/// </summary>
	public IList<ValueHolder2> ResolveSegments(bool forceRTLMode)
	{
		Prepare(canonicalOnly: true, visual: false);
		ClassifySegments();
		AdjustNumericLevels();
		MergeSegments();
		if (segments.Count > 1)
		{
			int lowestLevel = segments[0].GetNumber();
			for (int i = 1; i < segments.Count; i++)
			{
				lowestLevel = Math.Min(lowestLevel, segments[i].GetNumber());
			}
			if (lowestLevel % 2 == 1 != forceRTLMode)
			{
				ReorderSegments();
			}
		}
		IList<ValueHolder2> result = segments;
		displayText = null;
		segments = null;
		return result;
	}

	/// <summary>
	/// Marks a segment active when it holds at least one European or Arabic digit and otherwise
	/// only + - / and the separators , . : and the Arabic comma. It marks the segment secondary
	/// when it holds any of + - /. So "12.5" is active, "-3" is active and secondary, and "a1" is
	/// neither.
	/// </summary>
	private void ClassifySegments()
	{
		foreach (ValueHolder2 segment in segments)
		{
			bool hasNumber = false;
			bool hasOther = false;
			bool hasSign = false;
			for (int i = 0; i < segment.GetName().Length; i++)
			{
				char ch = segment.GetName()[i];
				BidiClass bidiClass = CharacterProperties.GetCategory(ch);
				if (bidiClass == BidiClass.EuropeanNumber || bidiClass == BidiClass.ArabicNumber)
				{
					hasNumber = true;
					continue;
				}
				switch (ch)
				{
				case '+':
				case '-':
				case '/':
					hasSign = true;
					break;
				case ',':
				case '.':
				case ':':
				case '،':
					break;
				default:
					hasOther = true;
					break;
				}
			}
			segment.SetActive(hasNumber && !hasOther);
			segment.SetSecondary(hasSign);
		}
	}

	/// <summary>
	/// Gives each numeric segment the larger of its own level capped by each neighbour, so its
	/// level can only fall. Example: levels 1, 2, 1 with the middle segment numeric give
	/// max(min(1,2), min(1,2)) = 1, and the middle is replaced by a copy at level 1 with the same
	/// flags. A lone segment gets -1 from both sides and is left alone. Changes are made in place,
	/// so a later segment sees the new level of its left neighbour.
	/// </summary>
	private void AdjustNumericLevels()
	{
		for (int i = 0; i < segments.Count; i++)
		{
			ValueHolder2 segment = segments[i];
			if (segment.IsActive())
			{
				int previousLevel = ((i > 0) ? Math.Min(segments[i - 1].GetNumber(), segment.GetNumber()) : (-1));
				int nextLevel = ((i + 1 < segments.Count) ? Math.Min(segments[i + 1].GetNumber(), segment.GetNumber()) : (-1));
				int level = Math.Max(previousLevel, nextLevel);
				if (level >= 0 && level != segment.GetNumber())
				{
					ValueHolder2 adjusted = new ValueHolder2(segment.GetName(), level);
					adjusted.SetActive(segment.IsActive());
					adjusted.SetSecondary(segment.IsSecondary());
					segments[i] = adjusted;
				}
			}
		}
	}

	/// <summary>
	/// Joins consecutive segments that share both level and CanProceed value into one segment with
	/// the concatenated text. A single-member run keeps its original object, while a merged run
	/// becomes a new holder built only from text and level.
	/// </summary>
	private void MergeSegments()
	{
		if (segments.Count <= 1)
		{
			return;
		}
		IList<ValueHolder2> merged = new List<ValueHolder2>(segments.Count);
		int runStart = 0;
		int runLength = 0;
		int runLevel = segments[0].GetNumber();
		bool runFlag = segments[0].CanProceed();
		// The extra pass at i == Count uses level -1 and flag false to close the final run.
		for (int i = 0; i <= segments.Count; i++)
		{
			int level = ((i < segments.Count) ? segments[i].GetNumber() : (-1));
			bool flag = i < segments.Count && segments[i].CanProceed();
			if (level != runLevel || flag != runFlag)
			{
				if (runLength == 1)
				{
					merged.Add(segments[runStart]);
				}
				else
				{
					StringBuilder stringBuilder = new StringBuilder();
					for (int j = runStart; j < runStart + runLength; j++)
					{
						stringBuilder.Append(segments[j].GetName());
					}
					merged.Add(new ValueHolder2(stringBuilder.ToString(), runLevel));
				}
				runStart = i;
				runLength = 0;
				runLevel = level;
				runFlag = flag;
			}
			runLength++;
		}
		segments = merged;
	}

	/// <summary>
	/// Reverses the order of maximal runs of equal IsOdd value while keeping each run's internal
	/// order: runs are appended back to front and then the whole list is reversed. Example: A odd,
	/// B odd, C even first becomes B A C, then C A B.
	/// </summary>
	private void ReorderSegments()
	{
		if (segments.Count <= 1)
		{
			return;
		}
		List<ValueHolder2> reordered = new List<ValueHolder2>(segments.Count);
		int runStart = 0;
		int runLength = 0;
		bool runOdd = segments[0].IsOdd();
		for (int i = 0; i <= segments.Count; i++)
		{
			// Past the end, the opposite of the current parity pushes the last run out.
			bool odd = ((i < segments.Count) ? segments[i].IsOdd() : (!runOdd));
			if (odd == runOdd)
			{
				runLength++;
				continue;
			}
			for (int j = runStart + runLength - 1; j >= runStart; j--)
			{
				reordered.Add(segments[j]);
			}
			runStart = i;
			runLength = 1;
			runOdd = odd;
		}
		reordered.Reverse();
		segments = reordered;
	}

	/// <summary>
	/// The order matters: Normalize sets workingText and the hasArabic and hasNonSpacingMarks
	/// flags, and ResolveBaseLevel and ResolveLevels read them.
	/// </summary>
	private void Prepare(bool canonicalOnly, bool visual)
	{
		Normalize(canonicalOnly);
		ResolveBaseLevel();
		ResolveLevels(visual);
	}

	private void RemoveDirectionMarks()
	{
		// Deletes every character found in the listed set of direction control characters. The
		// index only advances when nothing was removed, so adjacent controls are all caught.
		StringBuilder stringBuilder = new StringBuilder(displayText);
		int index = 0;
		while (index < stringBuilder.Length)
		{
			if ("\u200F\u202B\u202E\u200E\u202A\u202D\u202C".IndexOf(stringBuilder[index]) >= 0)
			{
				stringBuilder.Remove(index, 1);
			}
			else
			{
				index++;
			}
		}
		displayText = stringBuilder.ToString();
	}

	/// <summary>
	/// Uses the preset level when it is not -1. Otherwise the first strong character decides: a
	/// right-to-left or Arabic letter gives 1, and a left-to-right one stops the scan. If the scan
	/// finds no strong character, or a left-to-right one comes first, baseLevel keeps its current
	/// value.
	/// </summary>
	private void ResolveBaseLevel()
	{
		if (presetLevel != -1)
		{
			baseLevel = (byte)presetLevel;
			return;
		}
		for (int i = 0; i < workingText.Length; i++)
		{
			BidiClass bidiClass = CharacterProperties.GetCategory(workingText[i]);
			if (bidiClass == BidiClass.RightToLeft || bidiClass == BidiClass.ArabicLetter)
			{
				baseLevel = 1;
				break;
			}
			if (bidiClass == BidiClass.LeftToRight)
			{
				break;
			}
		}
	}

	private void Normalize(bool canonicalOnly)
	{
		// DecomposeText reads workingText, so workingText must first be reset to the original
		// text.
		workingText = originalText;
		char[] decomposed = DecomposeText(canonicalOnly);
		workingText = Compose(decomposed);
	}

	private void ResolveLevels(bool visual)
	{
		// Shaping runs before entries is allocated because lam-alef ligatures shorten the text.
		if (hasArabic & visual)
		{
			workingText = Shape(workingText);
		}
		entries = new CharEntry[workingText.Length];
		byte level = GetBaseLevel();
		EmbeddingState state = EmbeddingState.None;
		ByteBuilder levelStack = new ByteBuilder();
		IntStack stateStack = new IntStack();
		for (int i = 0; i < workingText.Length; i++)
		{
			char ch = workingText[i];
			CharEntry entry = new CharEntry();
			entry.SetPendingNode(CharacterProperties.GetCategory(ch));
			entry.SetCurrentChar(ch);
			entries[i] = entry;
			// A right-to-left embedding or override raises the level to the next odd value, (level
			// + 1) | 1, so 0 becomes 1 and 1 becomes 3. The limit of 60 caps the result at 61. The
			// control character itself keeps the outer level.
			if (ch == '\u202B' || ch == '\u202E')
			{
				entry.SetCurrentIndex(level);
				if (level < 60)
				{
					levelStack.Append(level);
					stateStack.Push((int)state);
					level++;
					level |= 1;
					state = ((ch == '\u202B') ? EmbeddingState.None : EmbeddingState.RightToLeftOverride);
				}
			}
			else if (ch == '\u202A' || ch == '\u202D')
			{
				// A left-to-right embedding or override raises the level to the next even value,
				// (level | 1) + 1, so 0 and 1 both become 2, and the limit of 59 caps it at 60.
				// The outer level and state are pushed first so the matching pop can restore them.
				entry.SetCurrentIndex(level);
				if (level < 59)
				{
					levelStack.Append(level);
					stateStack.Push((int)state);
					level |= 1;
					level++;
					state = ((ch == '\u202A') ? EmbeddingState.None : EmbeddingState.LeftToRightOverride);
				}
			}
			else if (ch != '\u202C' && entry.GetPendingNode() != BidiClass.BoundaryNeutral)
			{
				// Ordinary characters take the current level, and inside an override their class
				// is forced to L or R. Boundary-neutral characters skip this and fall to the last
				// branch, which sets only the level.
				entry.SetCurrentIndex(level);
				if (state == EmbeddingState.LeftToRightOverride)
				{
					entry.SetPendingNode(BidiClass.LeftToRight);
				}
				else if (state == EmbeddingState.RightToLeftOverride)
				{
					entry.SetPendingNode(BidiClass.RightToLeft);
				}
			}
			else if (ch == '\u202C')
			{
				// A pop with an empty stack is ignored; otherwise the level and override state
				// return to the values saved at the matching push.
				entry.SetCurrentIndex(level);
				if (levelStack.GetLength() > 0)
				{
					level = levelStack[levelStack.GetLength() - 1];
					levelStack.RemoveAt(levelStack.GetLength() - 1);
					state = (EmbeddingState)stateStack.Pop();
				}
			}
			else
			{
				entry.SetCurrentIndex(level);
			}
		}
		// Processes each maximal run of equal explicit level. The start and end types come from
		// the higher of the run's level and the neighbouring level, using the base level past the
		// end. So with base 0, a level-1 run at the end of the line gets R at both edges.
		int previousLevel = GetBaseLevel();
		int end;
		for (int start = 0; start < workingText.Length; start = end)
		{
			int runLevel = entries[start].GetCurrentIndex();
			BidiClass startType = GetDirectionForLevel(Math.Max(previousLevel, runLevel));
			end = start + 1;
			while (end < workingText.Length && entries[end].GetCurrentIndex() == runLevel)
			{
				end++;
			}
			BidiClass endType = GetDirectionForLevel(Math.Max((end < workingText.Length) ? entries[end].GetCurrentIndex() : GetBaseLevel(), runLevel));
			ResolveWeakTypes(start, end, startType, endType);
			ResolveNeutralTypes(start, end, startType, endType, runLevel);
			ResolveImplicitLevels(start, end, runLevel);
			previousLevel = runLevel;
		}
		// Logical consumers stop here; reordering and mirroring only serve the display string.
		if (!visual)
		{
			BuildSegments();
			return;
		}
		ReorderLine();
		MirrorCharacters();
		StringBuilder stringBuilder = new StringBuilder(entries.Length);
		foreach (CharEntry entry in entries)
		{
			stringBuilder.Append(entry.GetCurrentChar());
		}
		displayText = stringBuilder.ToString();
	}

	/// <summary>
	/// Rewrites classes within one level run in fixed stages, and each stage sees the results of
	/// the earlier ones.
	/// </summary>
	private void ResolveWeakTypes(int start, int end, BidiClass startType, BidiClass endType)
	{
		// Non-spacing marks copy the class of the preceding character, or the run's start type at
		// the start of the run.
		if (hasNonSpacingMarks)
		{
			BidiClass previous = startType;
			for (int i = start; i < end; i++)
			{
				BidiClass current = entries[i].GetPendingNode();
				if (current == BidiClass.NonSpacingMark)
				{
					entries[i].SetPendingNode(previous);
				}
				else
				{
					previous = current;
				}
			}
		}
		// European digits after an Arabic letter become Arabic numbers, and a later L or R resets
		// this. The tracking starts as European whatever startType is.
		BidiClass numberType = BidiClass.EuropeanNumber;
		for (int i = start; i < end; i++)
		{
			if (entries[i].GetPendingNode() == BidiClass.LeftToRight || entries[i].GetPendingNode() == BidiClass.RightToLeft)
			{
				numberType = BidiClass.EuropeanNumber;
			}
			else if (entries[i].GetPendingNode() == BidiClass.ArabicLetter)
			{
				numberType = BidiClass.ArabicNumber;
			}
			else if (entries[i].GetPendingNode() == BidiClass.EuropeanNumber)
			{
				entries[i].SetPendingNode(numberType);
			}
		}
		// Arabic letters become plain R only after the number pass, which needs them.
		if (hasArabic)
		{
			for (int i = start; i < end; i++)
			{
				if (entries[i].GetPendingNode() == BidiClass.ArabicLetter)
				{
					entries[i].SetPendingNode(BidiClass.RightToLeft);
				}
			}
		}
		// A single European or common separator between two European numbers becomes a European
		// number, and a common separator between two Arabic numbers becomes an Arabic number, so
		// in "1,2" the comma joins the digits. The first and last entries are skipped because they
		// lack a neighbour inside the run.
		for (int i = start + 1; i < end - 1; i++)
		{
			if (entries[i].GetPendingNode() == BidiClass.EuropeanSeparator || entries[i].GetPendingNode() == BidiClass.CommonSeparator)
			{
				BidiClass before = entries[i - 1].GetPendingNode();
				BidiClass after = entries[i + 1].GetPendingNode();
				if (before == BidiClass.EuropeanNumber && after == BidiClass.EuropeanNumber)
				{
					entries[i].SetPendingNode(BidiClass.EuropeanNumber);
				}
				else if (entries[i].GetPendingNode() == BidiClass.CommonSeparator && before == BidiClass.ArabicNumber && after == BidiClass.ArabicNumber)
				{
					entries[i].SetPendingNode(BidiClass.ArabicNumber);
				}
			}
		}
		// A run of terminator classes becomes European numbers when it touches a European number,
		// checking the entry before the run and then the entry after it. At the run edges
		// startType or endType serves as the neighbour. i jumps to the run end so each run is
		// handled once.
		for (int i = start; i < end; i++)
		{
			if (entries[i].GetPendingNode() == BidiClass.EuropeanTerminator)
			{
				int runStart = i;
				int runEnd = FindRunLimit(runStart, end, terminatorClasses);
				BidiClass adjacent = ((runStart == start) ? startType : entries[runStart - 1].GetPendingNode());
				if (adjacent != BidiClass.EuropeanNumber)
				{
					adjacent = ((runEnd == end) ? endType : entries[runEnd].GetPendingNode());
				}
				if (adjacent == BidiClass.EuropeanNumber)
				{
					SetClasses(runStart, runEnd, BidiClass.EuropeanNumber);
				}
				i = runEnd;
			}
		}
		// Separators and terminators that did not attach to a number become other neutrals.
		for (int i = start; i < end; i++)
		{
			BidiClass current = entries[i].GetPendingNode();
			if (current == BidiClass.EuropeanSeparator || current == BidiClass.EuropeanTerminator || current == BidiClass.CommonSeparator)
			{
				entries[i].SetPendingNode(BidiClass.OtherNeutral);
			}
		}
		// A European number whose last strong type is L becomes L, and an L start type counts as
		// such. After R it stays a European number, which the EuropeanNumber value of lastStrong
		// records.
		BidiClass lastStrong = ((startType == BidiClass.LeftToRight) ? BidiClass.LeftToRight : BidiClass.EuropeanNumber);
		for (int i = start; i < end; i++)
		{
			if (entries[i].GetPendingNode() == BidiClass.RightToLeft)
			{
				lastStrong = BidiClass.EuropeanNumber;
			}
			else if (entries[i].GetPendingNode() == BidiClass.LeftToRight)
			{
				lastStrong = BidiClass.LeftToRight;
			}
			else if (entries[i].GetPendingNode() == BidiClass.EuropeanNumber)
			{
				entries[i].SetPendingNode(lastStrong);
			}
		}
	}

	/// <summary>
	/// Resolves each run of neutrals from its surroundings: numbers on either side count as R, and
	/// the run edges use the start and end types. If both sides match, the run takes that
	/// direction; otherwise it takes the embedding direction of level. Example: at level 0, R space
	/// R gives R, and L space R gives L.
	/// </summary>
	private void ResolveNeutralTypes(int start, int end, BidiClass startType, BidiClass endType, int level)
	{
		for (int i = start; i < end; i++)
		{
			BidiClass current = entries[i].GetPendingNode();
			if (current != BidiClass.WhiteSpace && current != BidiClass.OtherNeutral && current != BidiClass.ParagraphSeparator && current != BidiClass.SegmentSeparator)
			{
				continue;
			}
			int runStart = i;
			int runEnd = FindRunLimit(runStart, end, neutralClasses);
			BidiClass leading;
			if (runStart == start)
			{
				leading = startType;
			}
			else
			{
				leading = entries[runStart - 1].GetPendingNode();
				if (leading == BidiClass.ArabicNumber || leading == BidiClass.EuropeanNumber)
				{
					leading = BidiClass.RightToLeft;
				}
			}
			BidiClass trailing;
			if (runEnd == end)
			{
				trailing = endType;
			}
			else
			{
				trailing = entries[runEnd].GetPendingNode();
				if (trailing == BidiClass.ArabicNumber || trailing == BidiClass.EuropeanNumber)
				{
					trailing = BidiClass.RightToLeft;
				}
			}
			BidiClass resolved;
			if (leading == trailing)
			{
				resolved = leading;
			}
			else
			{
				resolved = GetDirectionForLevel(level);
			}
			SetClasses(runStart, runEnd, resolved);
			i = runEnd;
		}
	}

	/// <summary>
	/// Turns resolved classes into final levels. At an even level R goes up one and numbers go up
	/// two, so a digit at level 0 ends at 2. At an odd level L and numbers go up one, so a digit at
	/// level 1 also ends at 2.
	/// </summary>
	private void ResolveImplicitLevels(int start, int end, int level)
	{
		if ((level & 1) == 0)
		{
			for (int i = start; i < end; i++)
			{
				BidiClass current = entries[i].GetPendingNode();
				if (current == BidiClass.RightToLeft)
				{
					entries[i].SetCurrentIndex(entries[i].GetCurrentIndex() + 1);
				}
				else if (current == BidiClass.ArabicNumber || current == BidiClass.EuropeanNumber)
				{
					entries[i].SetCurrentIndex(entries[i].GetCurrentIndex() + 2);
				}
			}
			return;
		}
		for (int j = start; j < end; j++)
		{
			BidiClass current = entries[j].GetPendingNode();
			if (current == BidiClass.LeftToRight || current == BidiClass.ArabicNumber || current == BidiClass.EuropeanNumber)
			{
				entries[j].SetCurrentIndex(entries[j].GetCurrentIndex() + 1);
			}
		}
	}

	/// <summary>
	/// First resets segment and paragraph separators, any whitespace just before them and trailing
	/// whitespace at the line end to the base level. Then, from the highest level down to the
	/// lowest odd level, it reverses every maximal run at that level or above. Example: levels
	/// 0,1,1,2,2 reverse positions 3-4 at level 2 and then positions 1-4 at level 1.
	/// </summary>
	private void ReorderLine()
	{
		int trailingStart = 0;
		for (int i = 0; i < entries.Length; i++)
		{
			if (entries[i].GetPendingNode() == BidiClass.SegmentSeparator || entries[i].GetPendingNode() == BidiClass.ParagraphSeparator)
			{
				for (int j = trailingStart; j <= i; j++)
				{
					entries[j].SetCurrentIndex(GetBaseLevel());
				}
			}
			// trailingStart marks where the current stretch of whitespace began, and any other
			// class moves it past this entry.
			if (entries[i].GetPendingNode() != BidiClass.WhiteSpace)
			{
				trailingStart = i + 1;
			}
		}
		for (int k = trailingStart; k < entries.Length; k++)
		{
			entries[k].SetCurrentIndex(GetBaseLevel());
		}
		int highestLevel = 0;
		// Explicit pushes stop at 61, and implicit steps add at most one at odd levels or two at
		// even levels, so these levels reach at most 62. Starting at 63 therefore skips reversal
		// when no odd level was seen.
		int lowestOddLevel = 63;
		foreach (CharEntry entry in entries)
		{
			if (entry.GetCurrentIndex() > highestLevel)
			{
				highestLevel = entry.GetCurrentIndex();
			}
			if ((entry.GetCurrentIndex() & 1) == 1 && entry.GetCurrentIndex() < lowestOddLevel)
			{
				lowestOddLevel = entry.GetCurrentIndex();
			}
		}
		for (int level = highestLevel; level >= lowestOddLevel; level--)
		{
			for (int l = 0; l < entries.Length; l++)
			{
				if (entries[l].GetCurrentIndex() < level)
				{
					continue;
				}
				int runStart = l;
				int runEnd;
				for (runEnd = l + 1; runEnd < entries.Length && entries[runEnd].GetCurrentIndex() >= level; runEnd++)
				{
				}
				int left = runStart;
				int right = runEnd - 1;
				while (left < right)
				{
					CharEntry swap = entries[left];
					entries[left] = entries[right];
					entries[right] = swap;
					left++;
					right--;
				}
				l = runEnd;
			}
		}
	}

	/// <summary>
	/// Characters at odd levels read right to left, so each one is passed through
	/// BracketMirror.GetMirrorBracket.
	/// </summary>
	private void MirrorCharacters()
	{
		for (int i = 0; i < entries.Length; i++)
		{
			if ((entries[i].GetCurrentIndex() & 1) == 1)
			{
				entries[i].SetCurrentChar(BracketMirror.GetMirrorBracket(entries[i].GetCurrentChar()));
			}
		}
	}

	/// <summary>
	/// The first pass decides joining forms, and the second emits presentation forms with lam-alef
	/// ligatures.
	/// </summary>
	private static string Shape(string text)
	{
		JoiningType previousType = JoiningType.NonJoining;
		int previousIndex = 0;
		JoiningForm[] forms = new JoiningForm[text.Length];
		JoiningForm previousForm = JoiningForm.Isolated;
		for (int i = 0; i < text.Length; i++)
		{
			JoiningType type = ArabicJoining.GetJoiningType(text[i]);
			// A character that can join toward its predecessor (right-joining, dual-joining or
			// join-causing) links to the last non-transparent character, if that one can join
			// forward (left-joining, dual-joining or join-causing). The predecessor then turns
			// from isolated to initial or from final to medial, and the current character becomes
			// final. Three dual-joining letters thus end as initial, medial and final.
			if ((type == JoiningType.RightJoining || type == JoiningType.DualJoining || type == JoiningType.JoinCausing) && (previousType == JoiningType.LeftJoining || previousType == JoiningType.DualJoining || previousType == JoiningType.JoinCausing))
			{
				if (previousForm == JoiningForm.Isolated && (previousType == JoiningType.DualJoining || previousType == JoiningType.LeftJoining))
				{
					forms[previousIndex] = JoiningForm.Initial;
				}
				else if (previousForm == JoiningForm.Final && previousType == JoiningType.DualJoining)
				{
					forms[previousIndex] = JoiningForm.Medial;
				}
				forms[i] = JoiningForm.Final;
				previousForm = JoiningForm.Final;
				previousType = type;
				previousIndex = i;
				continue;
			}
			if (type != JoiningType.Transparent)
			{
				forms[i] = JoiningForm.Isolated;
				previousForm = JoiningForm.Isolated;
				previousType = type;
				previousIndex = i;
			}
			else
			{
				// Transparent characters are not remembered as the predecessor, so marks between
				// letters do not break joining.
				forms[i] = JoiningForm.Isolated;
			}
		}
		char lam = '\uffff';
		int lamIndex = 0;
		int lamPosition = 0;
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			JoiningType type = ArabicJoining.GetJoiningType(c);
			// A pending lam is dropped by any following character that is neither an alef variant
			// nor transparent.
			if (lam == '\u0644' && c != '\u0627' && c != '\u0622' && c != '\u0623' && c != '\u0625' && type != JoiningType.Transparent)
			{
				lam = '\uffff';
			}
			if (c == '\u0644')
			{
				lam = c;
				lamIndex = i;
				lamPosition = stringBuilder.Length;
			}
			if (lam == '\u0644')
			{
				// An alef after a medial or initial lam overwrites the lam's output with a single
				// ligature chosen by the lam's form, and the alef itself is not appended.
				if (forms[lamIndex] == JoiningForm.Medial)
				{
					switch (c)
					{
					case 'ا':
						stringBuilder[lamPosition] = 'ﻼ';
						continue;
					case 'آ':
						stringBuilder[lamPosition] = 'ﻶ';
						continue;
					case 'أ':
						stringBuilder[lamPosition] = 'ﻸ';
						continue;
					case 'إ':
						stringBuilder[lamPosition] = 'ﻺ';
						continue;
					}
				}
				else if (forms[lamIndex] == JoiningForm.Initial)
				{
					switch (c)
					{
					case 'ا':
						stringBuilder[lamPosition] = 'ﻻ';
						continue;
					case 'آ':
						stringBuilder[lamPosition] = 'ﻵ';
						continue;
					case 'أ':
						stringBuilder[lamPosition] = 'ﻷ';
						continue;
					case 'إ':
						stringBuilder[lamPosition] = 'ﻹ';
						continue;
					}
				}
			}
			stringBuilder.Append(ArabicJoining.ToPresentationForm(c, forms[i]));
		}
		return stringBuilder.ToString();
	}

	private static string Compose(char[] text)
	{
		if (text.Length == 0)
		{
			return string.Empty;
		}
		char[] array = new char[text.Length];
		int starterPosition = 0;
		int length = 1;
		array[0] = text[0];
		char starter = text[0];
		CombiningClass lastClass = CharacterProperties.GetCombiningClass(starter);
		// A leading combining character records Blocked instead of its own class.
		if (lastClass != 0)
		{
			lastClass = CombiningClass.Blocked;
		}
		for (int i = 1; i < text.Length; i++)
		{
			char ch = text[i];
			CombiningClass currentClass = CharacterProperties.GetCombiningClass(ch);
			char composite = CharacterProperties.ComposePair(starter, ch);
			if (CharacterProperties.GetNumericType(composite) == 0 && composite != '\uffff')
			{
				if (lastClass < currentClass || lastClass == 0)
				{
					array[starterPosition] = composite;
					starter = composite;
					continue;
				}
			}
			if (currentClass == 0)
			{
				starterPosition = length;
				starter = ch;
			}
			// lastClass only records kept characters, so a mark absorbed into the starter does not
			// block the next mark.
			lastClass = currentClass;
			array[length] = ch;
			length++;
		}
		return new string(array, 0, length);
	}

	/// <summary>
	/// Expands ch recursively through its decomposition, so nested decompositions unfold fully.
	/// With canonicalOnly set, characters whose GetNumericType is not 0 are kept whole.
	/// </summary>
	private static void Decompose(bool canonicalOnly, char ch, StringBuilder sb)
	{
		string text = CharacterProperties.GetDecomposition(ch);
		if (text != null && (!canonicalOnly || CharacterProperties.GetNumericType(ch) == 0))
		{
			for (int i = 0; i < text.Length; i++)
			{
				Decompose(canonicalOnly, text[i], sb);
			}
			return;
		}
		sb.Append(ch);
	}

	/// <summary>
	/// Decomposes workingText and orders the combining marks. It also sets hasArabic and
	/// hasNonSpacingMarks from the characters before decomposition.
	/// </summary>
	private char[] DecomposeText(bool canonicalOnly)
	{
		StringBuilder stringBuilder = new StringBuilder();
		int position;
		StringBuilder buffer = new StringBuilder();
		hasArabic = false;
		hasNonSpacingMarks = false;
		for (int i = 0; i < workingText.Length; i++)
		{
			BidiClass bidiClass = CharacterProperties.GetCategory(workingText[i]);
			hasArabic |= bidiClass == BidiClass.ArabicLetter || bidiClass == BidiClass.ArabicNumber;
			hasNonSpacingMarks |= bidiClass == BidiClass.NonSpacingMark;
			buffer.Length = 0;
			Decompose(canonicalOnly, workingText[i], buffer);
			for (int j = 0; j < buffer.Length; j++)
			{
				char ch = buffer[j];
				CombiningClass combiningClass = CharacterProperties.GetCombiningClass(ch);
				position = stringBuilder.Length;
				// A mark is inserted before any preceding marks with a higher combining class,
				// which makes a stable sort. A starter has class 0 and stops the scan, so marks
				// never cross their base. Example: a base followed by a class-230 mark and then a
				// class-220 mark ends as base, 220, 230.
				if (combiningClass != 0)
				{
					while (position > 0 && CharacterProperties.GetCombiningClass(stringBuilder[position - 1]) > combiningClass)
					{
						position--;
					}
				}
				if (stringBuilder.Length == position)
				{
					stringBuilder.Append(ch);
				}
				else
				{
					stringBuilder.Insert(position, ch);
				}
			}
		}
		return stringBuilder.ToString().ToCharArray();
	}

	private static BidiClass GetDirectionForLevel(int level)
	{
		if ((level & 1) == 0)
		{
			return BidiClass.LeftToRight;
		}
		return BidiClass.RightToLeft;
	}

	/// <summary>
	/// Returns the first index from index onward whose class is not in classes, or limit when every
	/// class up to limit is in it.
	/// </summary>
	private int FindRunLimit(int index, int limit, BidiClass[] classes)
	{
		index--;
		while (++index < limit)
		{
			BidiClass current = entries[index].GetPendingNode();
			bool found = false;
			for (int j = 0; j < classes.Length; j++)
			{
				if (current == classes[j])
				{
					found = true;
				}
			}
			if (!found)
			{
				return index;
			}
		}
		return limit;
	}

	private void SetClasses(int start, int end, BidiClass bidiClass)
	{
		for (int i = start; i < end; i++)
		{
			entries[i].SetPendingNode(bidiClass);
		}
	}

	/// <summary>
	/// The sorter, when set, acts on entries before grouping. Direction control characters are
	/// skipped, and every change of level closes a segment. An empty line, or one made only of
	/// control characters, still yields one segment with empty text and level -1.
	/// </summary>
	private void BuildSegments()
	{
		if (sorter != null)
		{
			sorter.Sort(this, entries);
		}
		int level = -1;
		StringBuilder stringBuilder = new StringBuilder();
		segments = new List<ValueHolder2>();
		for (int i = 0; i < entries.Length; i++)
		{
			if ("\u200F\u202B\u202E\u200E\u202A\u202D\u202C".IndexOf(entries[i].GetCurrentChar()) != -1)
			{
				continue;
			}
			if (entries[i].GetCurrentIndex() != level || level == -1)
			{
				if (level != -1)
				{
					segments.Add(new ValueHolder2(stringBuilder.ToString(), level));
				}
				stringBuilder.Length = 0;
				level = entries[i].GetCurrentIndex();
			}
			stringBuilder.Append(entries[i].GetCurrentChar());
		}
		segments.Add(new ValueHolder2(stringBuilder.ToString(), level));
	}
}
