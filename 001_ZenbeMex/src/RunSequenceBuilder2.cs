/*
 * Reorders the layout entities of one line into visual order for bidirectional text and relinks
 * them. Build walks back from start through GetPrev until it reaches end. It sorts each entity
 * into boundary, kept or regular runs. ReorderRuns groups regular runs by direction with
 * SplitByDirection. SplitRange cuts each group into segments using the bidi classes from Classify.
 * On the way, SplitRange adjusts commas and digit separators in single-character runs. LinkRuns
 * then writes the ordered list into the line's head, tail and entity links, and joins it to the
 * previous line.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Saving;

internal sealed class RunSequenceBuilder2 {
	private LayoutEntity firstRun;
	private LayoutEntity lastRun;
	private bool isRightToLeft;
	private readonly bool isDefaultCulture;
	private NumeralFormat numeralFormat;

	public RunSequenceBuilder2() {
		isDefaultCulture = LanguageTests.IsDefaultCulture();
	}

	internal static RunSequenceBuilder2 Create(LayoutEntity start, LayoutEntity end) {
		RunSequenceBuilder2 builder = new RunSequenceBuilder2();
		builder.Build(start, end);
		return builder;
	}

	internal static void ClearRunChain(LayoutNode2 line) {
		// Clears links along the chain reached through GetFirstChild from the line's start entity,
		// then drops the line's head and tail.
		for (LayoutEntity entity = line.GetStartEntity(); entity != null; entity = entity.GetFirstChild()) entity.ClearLinks();

		line.SetHead(null);
		line.SetTail(null);
	}

	internal LayoutEntity GetFirstRun() => firstRun;

	private void SetFirstRun(LayoutEntity run) {
		firstRun = run;
	}

	internal LayoutEntity GetLastRun() => lastRun;

	private void SetLastRun(LayoutEntity run) {
		lastRun = run;
	}

	/// <summary>
	/// The boundary element is the start entity if it is one, otherwise the first one met on the
	/// walk. Later entities it contains go to boundaryRuns, and the rest go to kept or regular
	/// runs. A line-end entity is held back and added after reordering, so it always stays last.
	/// When nothing was collected, end becomes both the first and the last run.
	/// </summary>
	private void Build(LayoutEntity start, LayoutEntity end) {
		var line = start.GetLine();
		numeralFormat = line.GetLayoutOptions().GetNumeralFormat();
		isRightToLeft = line.IsRightToLeft();
		var regularRuns = new List<LayoutEntity>();
		List<LayoutEntity> boundaryRuns = new List<LayoutEntity>();
		List<LayoutEntity> keptRuns = new List<LayoutEntity>();
		var boundary = start as SectionBoundaryElement;
		for (var entity = start;
			 entity != end;
			 entity = entity.GetPrev()) {
			if (boundary == null) boundary = entity as SectionBoundaryElement;

			if (boundary != null && boundary.Contains(entity))
				boundaryRuns.Add(entity);
			else if (entity.KeepTogether())
				keptRuns.Add(entity);
			else
				regularRuns.Add(entity);
		}

		if (!CharWidths.IsLineEnd(end.EntityKind)) regularRuns.Add(end);

		if (regularRuns.Count > 0 || boundaryRuns.Count > 0 || keptRuns.Count > 0) {
			var ordered = ReorderRuns(regularRuns, boundaryRuns, keptRuns);
			if (CharWidths.IsLineEnd(end.EntityKind)) ordered.Add(end);

			LinkRuns(ordered, line, end);
			SetFirstRun(ordered[0]);
			SetLastRun(ordered[ordered.Count - 1]);
		}
		else {
			SetFirstRun(end);
			SetLastRun(end);
		}
	}

	/// <summary>
	/// Each run's Prev link is set to the entry after it in the list and its Next link to the entry
	/// before it, which matches the GetPrev walk in Build. The entity before end is read before the
	/// loop because the loop can overwrite end's own link. The tail is then linked back to that
	/// entity, and the head is joined to the previous line's tail.
	/// </summary>
	private static void LinkRuns(List<LayoutEntity> runs, LayoutNode2 line, LayoutEntity end) {
		line.SetHead(runs[0]);
		line.SetTail(runs[runs.Count - 1]);
		var outward = end != null ? end.GetPrev() : null;

		for (var i = 0; i < runs.Count; i++) {
			var run = runs[i];
			var next = i < runs.Count - 1 ? runs[i + 1] : null;
			var previous = i > 0 ? runs[i - 1] : null;
			run.SetPrev(next);
			run.SetNext(previous);
		}

		if (outward != null) line.GetTail().SetPrev(outward);

		if (line.GetPrevious() != null) {
			var previousLine = line.GetPrevious();
			previousLine.GetTail().SetPrev(line.GetHead());
			line.GetHead().SetNext(previousLine.GetTail());
		}
	}

	/// <summary>
	/// Left-to-right lines place kept and boundary runs first. Within each direction group,
	/// segments that go against the group direction are held in pending. They are emitted in
	/// reverse when a segment with the group direction arrives, or at the end of the group. For
	/// example, segments A(ltr), B(rtl), C(rtl), D(ltr) in an ltr group come out as A, C, B, D.
	/// Neutral segments keep the last direction seen. Right-to-left lines add the special runs
	/// after the groups and then reverse the whole list.
	/// </summary>
	private List<LayoutEntity> ReorderRuns(List<LayoutEntity> regularRuns, List<LayoutEntity> boundaryRuns, List<LayoutEntity> keptRuns) {
		var result = new List<LayoutEntity>(regularRuns.Count + boundaryRuns.Count + keptRuns.Count);
		if (!isRightToLeft) {
			result.AddRange(keptRuns);
			result.AddRange(boundaryRuns);
		}

		foreach (ReadOnlyList<RunSegment> group in SplitByDirection(regularRuns)) {
			var pending = new List<ReadOnlyList<LayoutEntity>>();
			var isReversed = group.IsReversed();
			foreach (RunSegment segment in group) {
				if (!segment.IsNeutral()) isReversed = segment.IsReversed();

				if (isReversed != group.IsReversed()) {
					pending.Add((ReadOnlyList<LayoutEntity>)segment);
					continue;
				}

				for (var j = pending.Count - 1; j >= 0; j--) result.AddRange(pending[j]);

				pending.Clear();
				result.AddRange(segment);
			}

			for (var k = pending.Count - 1; k >= 0; k--) result.AddRange(pending[k]);
		}

		if (isRightToLeft) AppendSpecialRuns(result, boundaryRuns, keptRuns);

		if (isRightToLeft) result.Reverse();

		return result;
	}

	/// <summary>
	/// Kept runs are added from the last one backwards until a run with the marker text is found or
	/// index 0 is reached. That run is added next, followed by the runs before it in forward order.
	/// For example, k0..k3 with k1 matching give k3, k2, k1, k0. Boundary runs are reordered on
	/// their own, with no special runs, and appended in reverse.
	/// </summary>
	private void AppendSpecialRuns(ICollection<LayoutEntity> target, List<LayoutEntity> boundaryRuns, List<LayoutEntity> keptRuns) {
		int i;
		if (keptRuns.Count > 0) {
			for (i = keptRuns.Count - 1; keptRuns[i].Text != StringTable2.Lookup(-2076895508) && i > 0; i--) {
				var run = keptRuns[i];
				target.Add(run);
			}

			target.Add(keptRuns[i]);
			for (int j = 0; j < i; j++) target.Add(keptRuns[j]);
		}

		if (boundaryRuns.Count > 0) {
			var ordered = ReorderRuns(boundaryRuns, new List<LayoutEntity>(), new List<LayoutEntity>());
			for (var k = ordered.Count - 1;
				 k >= 0;
				 k--) {
				var run = ordered[k];
				target.Add(run);
			}
		}
	}

	/// <summary>
	/// Direction is decided only by text runs and by kind-25604 entities, and the latter only
	/// before the first direction is set. Other entities stay in the current group. Neutral runs
	/// and the first kind-25604 entity take the line direction; other text runs use IsCompact. For
	/// example, L, L, R, x, L, where x is not a text run, gives the groups 0..1, 2..3 and 4..4. A
	/// non-empty list always yields at least one group.
	/// </summary>
	private ReadOnlyList<ReadOnlyList<RunSegment>> SplitByDirection(List<LayoutEntity> runs) {
		int index;
		var groups = new ReadOnlyList<ReadOnlyList<RunSegment>>(isRightToLeft);
		if (runs.Count == 0) return groups;

		var currentRtl = false;
		var groupStart = 0;
		var started = false;
		for (index = 0; index < runs.Count; index++) {
			var run = runs[index];
			var isMarker = run.EntityKind == 25604;
			if (!IsTextRun(run) &&
				!isMarker)
				continue;

			if (isMarker && started)
				continue;

			var runRtl = run.GetFontKind() == CharType.Neutral || isMarker ? isRightToLeft : run.IsCompact;
			if (started && runRtl != currentRtl) {
				var groupEnd = index - 1;
				var group = SplitRange(runs, groupStart, groupEnd, currentRtl);
				groups.Add(group);
				currentRtl = runRtl;
				groupStart = index;
			}

			if (started) continue;

			started = true;
			currentRtl = runRtl;
		}

		var lastIndex = runs.Count - 1;
		var lastGroup = SplitRange(runs, groupStart, lastIndex, currentRtl);
		groups.Add(lastGroup);
		return groups;
	}

	/// <summary>
	/// Without any classified run, the whole range becomes a single segment. Otherwise the first
	/// segment starts at start, so leading unclassified entities join it. Unclassified entities in
	/// the middle fall into whichever segment covers their index, and the last segment runs to end.
	/// </summary>
	private ReadOnlyList<RunSegment> SplitRange(List<LayoutEntity> runs, int start, int end, bool isRtl) {
		var classes = Classify(runs, start, end, isRtl);
		if (classes.Count == 0) {
			var segment = new RunSegment(isRtl);
			for (var i = start; i <= end; i++) segment.Add(runs[i]);

			return new ReadOnlyList<RunSegment>(segment);
		}

		var segments = new ReadOnlyList<RunSegment>(isRtl);
		var segmentStart = -1;
		LayoutEntity previous = null;
		var segmentRtl = false;
		var segmentIsNumber = false;
		for (var j = start; j <= end; j++) {
			var key = runs[j];
			if (!classes.ContainsKey(key)) continue;

			var bidiClass = classes[key].GetBidiClass();
			// Compact footnotes are treated as right-to-left and never as numbers.
			var isCompactFootnote = key is FootnoteElement2 && key.IsCompact;
			var runRtl = isCompactFootnote || classes[key].IsRightToLeft();
			var runIsNumber = !isCompactFootnote && IsNumber(bidiClass);
			var textRun = key as TextRun4;
			if (textRun != null && key.Text.Length == 1) {
				ApplyArabicComma(textRun, bidiClass);
				if (previous != null) {
					var previousClass = classes[previous].GetBidiClass();
					ApplyNumberSeparator(textRun, bidiClass, previous, previousClass);
				}
			}

			previous = key;
			if (segmentStart == -1) {
				segmentStart = start;
				segmentRtl = runRtl;
				segmentIsNumber = runIsNumber;
			}
			else if (StartsNewSegment(runRtl, runIsNumber, segmentRtl, segmentIsNumber)) {
				var length = j - segmentStart;
				var segment = new RunSegment(runs, segmentStart, length, segmentRtl, segmentIsNumber);
				segments.Add(segment);
				segmentStart = j;
				segmentRtl = runRtl;
				segmentIsNumber = runIsNumber;
			}

			key.SetCustomFormat(classes[key].IsRightToLeft());
		}

		var lastLength = end - segmentStart + 1;
		var lastSegment = new RunSegment(runs, segmentStart, lastLength, segmentRtl, segmentIsNumber);
		segments.Add(lastSegment);
		return segments;
	}

	/// <summary>
	/// Under the default culture, a comma whose class is neither a number nor ON has its language
	/// normalized.
	/// </summary>
	private void ApplyArabicComma(TextRun4 run, BidiClass bidiClass) {
		var c = run.Text[0];
		if (isDefaultCulture && c == ',' && !IsNumber(bidiClass) &&
			bidiClass != BidiClass.ON)
			run.NormalizeLanguage();
	}

	/// <summary>
	/// A separator of class CS or ES placed between two number-class runs takes its baseline shift
	/// from the previous run. Under Arabic-Indic numerals its language is also toggled.
	/// </summary>
	private void ApplyNumberSeparator(TextRun4 run, BidiClass bidiClass, LayoutEntity previous, BidiClass previousClass) {
		var charClass = BidiClassifier.GetBidiClass(run.Text[0]);
		if (previous != null && IsNumber(previousClass) &&
			IsNumber(bidiClass) && IsNumberSeparator(charClass)) {
			CopyBaselineShift(run, previous.Document());
			if (numeralFormat == NumeralFormat.ArabicIndic) run.ToggleLanguage();
		}
	}

	/// <summary>
	/// Only text runs become script items, and kind 12803 is given a fixed replacement text. The
	/// indices array maps each tokenizer index back to its position in runs. When several field
	/// runs point at the same entity, the first one is kept. The result is empty when the range
	/// holds no text run.
	/// </summary>
	private static Dictionary<LayoutEntity, FieldRun2> Classify(List<LayoutEntity> runs, int start, int end, bool isRtl) {
		int count = end - start + 1;
		var indices = new int[count];
		ScriptItem[] items = new ScriptItem[count];
		var itemCount = 0;
		for (var i = start; i <= end; i++) {
			var run = runs[i];
			if (!IsTextRun(run))
				continue;

			var isHebrew = LanguageTests.IsHebrew(run.GetLevel());
			var isComplex = LanguageTests.IsComplexScript(run.GetLevel());
			var text = run.EntityKind == 12803 ? StringTable2.Lookup(-2076952992) : run.Text;
			items[itemCount] = new ScriptItem(text, isHebrew, isComplex);
			indices[itemCount] = i;
			itemCount++;
		}

		var classes = new Dictionary<LayoutEntity, FieldRun2>();
		if (itemCount > 0) {
			Array.Resize(ref items, itemCount);
			foreach (var fieldRun in Tokenizer.Tokenize(items, isRtl, false, false))
			{
				var runIndex = indices[fieldRun.GetIndex()];
				if (!classes.ContainsKey(runs[runIndex]))
					classes.Add(runs[runIndex], fieldRun);
			}
		}

		return classes;
	}

	/// <summary>
	/// A number segment goes on while runs are numbers. A non-number segment breaks at any number
	/// or at a change of direction. For example, rtl text followed by a number starts a new segment
	/// even when the number is also rtl.
	/// </summary>
	private static bool StartsNewSegment(bool runRtl, bool runIsNumber, bool segmentRtl, bool segmentIsNumber) {
		if (segmentIsNumber) return !runIsNumber;

		if (runIsNumber) return true;

		return runRtl != segmentRtl;
	}

	internal static bool IsTextRun(LayoutEntity entity) =>
		(CharWidths.IsTextKind(entity.EntityKind) || entity.EntityKind == 10754 ||
		 entity.EntityKind == 12803) && StringHelper.IsValid(entity.Text);

	/// <summary>
	/// Copies only when the kinds match and either a non-separator has a different language or a
	/// separator lacks the fixed language. The copy is interned and assigned to the run.
	/// ContentWidth is then set to int.MinValue and the run is invalidated in its block's layout
	/// cache.
	/// </summary>
	private static void CopyBaselineShift(LayoutEntity run, BaselineShift source) {
		var isSeparator = CharClassifier.IsArabicSeparator(run.Text[0]);
		if (source.GetKind() == run.Document().GetKind() &&
			(!isSeparator && source.Language() != run.Document().Language() ||
			 (isSeparator && run.Document().Language() != StringTable2.Lookup(-2076888577)))) {
			var shift = BaselineShift.Clone(source);
			if (isSeparator) shift.Language(StringTable2.Lookup(-2076888577));

			run.SetDocument(BaselineShift.Intern(shift));
			run.ContentWidth = int.MinValue;
			run.GetBlockOwner().GetLayoutCache().Invalidate(run);
		}
	}

	/// <summary>
	/// EN and AN are the Unicode bidi classes for European and Arabic numbers.
	/// </summary>
	private static bool IsNumber(BidiClass bidiClass) => bidiClass is BidiClass.EN or BidiClass.AN;

	/// <summary>
	/// CS and ES are the Unicode bidi classes for common and European number separators.
	/// </summary>
	private static bool IsNumberSeparator(BidiClass bidiClass) => bidiClass is BidiClass.CS or BidiClass.ES;
}
