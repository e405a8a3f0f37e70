/// <summary>
/// Finds the footnote area of each laid-out page and links each note to its reference marker in the
/// body text. The first TryMatch records the page in order and collects the text lines sorted by
/// height. It takes the top of the notes from a separator shape or from a bottom-up scan of
/// numbered lines, builds a FrameResult from the lines below that top and stores it if valid. The
/// second TryMatch must come after the first for the same page. It looks up the stored result to
/// attach frames to a layout context, falling back to the previous page's continuation. The
/// per-page scratch fields are rebuilt on each first call, while noteCount keeps growing across
/// pages.
/// </summary>
internal sealed class FootnoteMatcher : IMatcher {
	/// <summary>
	/// Holds only the results that passed IsValidResult.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<PageLayout2, FrameResult> resultsByPage = new System.Collections.Generic.Dictionary<PageLayout2, FrameResult>();

	/// <summary>
	/// Pages in the order the first TryMatch saw them. The previous node gives the prior page for
	/// continuation checks.
	/// </summary>
	private readonly System.Collections.Generic.LinkedList<PageLayout2> pages = new System.Collections.Generic.LinkedList<PageLayout2>();

	private readonly IRangeCollection shapes;

	private readonly bool trimmed;

	/// <summary>
	/// Pairs of connector and its runs with non-empty text, sorted by connector Y and then by first
	/// run Y.
	/// </summary>
	private System.Collections.Generic.List<Pair3<Connector, RunFormatting[]>> lines;

	/// <summary>
	/// Index of the last line whose bottom is at or above the top of the notes, or -1 when there is
	/// none.
	/// </summary>
	private int lastBodyLineIndex;

	/// <summary>
	/// Reset for each page. TryFindReference resumes from the line of the last marker it found, so
	/// markers are matched in reading order.
	/// </summary>
	private int searchStartIndex;

	private int noteCount;

	/// <summary>
	/// Union of the note-area lines that come before the first numbered note, gathered only when
	/// the previous page's result has a continuation.
	/// </summary>
	private System.Drawing.RectangleF continuationBounds;

	private bool previousHasContinuation;

	public FootnoteMatcher(IRangeCollection shapeCollection, IStringSet options)
	{
		shapes = shapeCollection;
		trimmed = options.Trimmed();
	}

	public bool TryMatch(PageLayout2 page, System.Collections.Generic.IEnumerable<ShapeItem> items, System.Collections.Generic.IReadOnlyCollection<FieldPart> parts, out ShapeItem separator)
	{
		searchStartIndex = 0;
		pages.AddLast(page);
		TryGetPreviousResult(page, out var previous);
		previousHasContinuation = previous != null && previous.HasContinuation();
		CollectLines(parts);
		// The separator shape is tried first. The numbered-line scan runs only when no shape
		// qualifies, and whichever succeeds supplies top.
		if (TryFindSeparator(page, items, out separator, out var top) || TryFindNotesBoundary(page, out top))
		{
			FrameResult result = CreateResult(top);
			if (IsValidResult(page, result, top))
			{
				resultsByPage[page] = result;
				return true;
			}
		}
		// False can still leave separator set when a separator was found but the result was
		// rejected.
		return false;
	}

	public bool TryMatch(PageLayout2 page, ContentSource2 source, LayoutContext8 context)
	{
		if (!resultsByPage.TryGetValue(page, out var result))
		{
			return false;
		}
		// Markers found for this context are framed and also added to a shape group.
		System.Collections.Generic.IReadOnlyList<RunFormatting> markers = result.FindMarkers(context.GetKey());
		if (markers != null)
		{
			AttachFrame(markers, context, source);
			FrameLine frameLine = shapes.FindShapeForNodes(markers);
			shapes.AddToGroup(source, frameLine);
			return true;
		}
		// The continuation fallback attaches the previous page's continuation markers but adds no
		// group.
		if (TryGetPreviousResult(page, out var previous) && result.TryMatchContinuation(previous, context.GetKey()))
		{
			AttachFrame(previous.GetContinuationMarkers(), context, source);
			return true;
		}
		return false;
	}

	private static float GetVerticalKey(RunFormatting run)
	{
		System.Drawing.RectangleF bounds = run.EffectiveBounds();
		// Twice the vertical center of the run, so comparing two keys compares the centers.
		return bounds.Top + bounds.Bottom;
	}

	private static bool IsRaisedSmaller(RunFormatting run, RunFormatting neighbour)
	{
		// The neighbour must be at least about one point larger after rounding, and the run must
		// be 10 points or less. A difference of 0.4 rounds to 0 and fails.
		if (neighbour == null || System.Math.Round(neighbour.GetFontSize() - run.GetFontSize()) < 1.0 || !(run.GetFontSize() <= 10f))
		{
			return false;
		}
		return GetVerticalKey(run) < GetVerticalKey(neighbour);
	}

	private static bool BelongsToGroup(RunFormatting run, System.Collections.Generic.List<RunFormatting> group)
	{
		// A run joins the group when its top, bottom and font size are each within 1 of the
		// group's last run.
		if (!(System.Math.Abs(run.EffectiveBounds().Top - System.Linq.Enumerable.Last(group).EffectiveBounds().Top) <= 1f))
		{
			return false;
		}
		if (!(System.Math.Abs(run.EffectiveBounds().Bottom - System.Linq.Enumerable.Last(group).EffectiveBounds().Bottom) <= 1f))
		{
			return false;
		}
		return System.Math.Abs(run.GetFontSize() - System.Linq.Enumerable.Last(group).GetFontSize()) <= 1f;
	}

	private static System.Collections.Generic.IEnumerable<System.Collections.Generic.IReadOnlyList<RunFormatting>> GetMarkerGroups(System.Collections.Generic.IEnumerable<RunFormatting> runs)
	{
		// Groups are consecutive runs of matching geometry. A group counts as a marker when its
		// first run is raised and smaller than the first run of the group on either side.
		// Whitespace runs are trimmed from both ends of each group yielded.
		System.Collections.Generic.LinkedListNode<System.Collections.Generic.IReadOnlyList<RunFormatting>> node = new System.Collections.Generic.LinkedList<System.Collections.Generic.IReadOnlyList<RunFormatting>>(SplitIntoGroups(runs)).First;
		while (node != null)
		{
			if (IsRaisedSmaller(node.Value[0], node.Previous?.Value[0]) || IsRaisedSmaller(node.Value[0], node.Next?.Value[0]))
			{
				System.Collections.Generic.IEnumerable<RunFormatting> leadingTrimmed = System.Linq.Enumerable.SkipWhile(node.Value, (RunFormatting run) => string.IsNullOrWhiteSpace(run.GetText()));
				System.Collections.Generic.IEnumerable<RunFormatting> trailingTrimmed = System.Linq.Enumerable.SkipWhile(System.Linq.Enumerable.Reverse(leadingTrimmed), (RunFormatting run) => string.IsNullOrWhiteSpace(run.GetText()));
				yield return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(trailingTrimmed));
			}
			node = node.Next;
		}
	}

	private static System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IReadOnlyList<RunFormatting>> SplitIntoGroups(System.Collections.Generic.IEnumerable<RunFormatting> runs)
	{
		System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<RunFormatting>> groups = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<RunFormatting>>();
		// Enumerable.First throws on an empty sequence, so runs must be non-empty. Stored lines
		// always are.
		System.Collections.Generic.List<RunFormatting> group = new System.Collections.Generic.List<RunFormatting> { System.Linq.Enumerable.First(runs) };
		foreach (RunFormatting run in System.Linq.Enumerable.Skip(runs, 1))
		{
			if (BelongsToGroup(run, group))
			{
				group.Add(run);
			}
			else
			{
				groups.Add(group);
				group = new System.Collections.Generic.List<RunFormatting> { run };
			}
		}
		if (CollectionHelpers.HasItems(group))
		{
			groups.Add(group);
		}
		return groups;
	}

	private void AttachFrame(System.Collections.Generic.IReadOnlyList<RunFormatting> markers, LayoutContext8 context, ContentSource2 source)
	{
		FrameLine frameLine = shapes.FindShapeForNodes(markers);
		frameLine.Attach(context);
		context.AddChild(frameLine);
	}

	private bool TryGetPreviousResult(PageLayout2 page, out FrameResult result)
	{
		result = null;
		// Returns false when the page was never recorded, when it is the first page, or when the
		// previous page has no stored result.
		System.Collections.Generic.LinkedListNode<PageLayout2> node = pages.Find(page);
		PageLayout2 previousPage = node?.Previous?.Value;
		if (previousPage == null)
		{
			return false;
		}
		return resultsByPage.TryGetValue(previousPage, out result);
	}

	private FrameResult CreateResult(float top)
	{
		float target = top;
		// Uses -1 when no line ends above the notes top, which leaves FillResult with nothing to
		// do.
		lastBodyLineIndex = lines.FindLastIndex((Pair3<Connector, RunFormatting[]> line) => line.First.GetLineBounds().Bottom <= target);
		// Reset so FillResult collects continuation lines for this page only.
		continuationBounds = System.Drawing.RectangleF.Empty;
		FrameResult result = new FrameResult();
		FillResult(result);
		return result;
	}

	private bool IsValidResult(PageLayout2 page, FrameResult result, float top)
	{
		FrameResult previous = LinkWithPrevious(page, result, top);
		// A result flagged as continued is rejected unless the previous page has a stored result.
		return !result.IsContinued() || previous != null;
	}

	private FrameResult LinkWithPrevious(PageLayout2 page, FrameResult result, float top)
	{
		TryGetPreviousResult(page, out FrameResult previous);
		UpdateResult(previous, result, top);
		return previous;
	}

	private void CollectLines(System.Collections.Generic.IReadOnlyCollection<FieldPart> parts)
	{
		lines = new System.Collections.Generic.List<Pair3<Connector, RunFormatting[]>>();
		foreach (FieldPart part in parts)
		{
			foreach (Connector connector in part.GetConnectors())
			{
				// Runs are reordered for the connector's direction before empty-text elements are
				// dropped, and connectors left with no elements are skipped.
				LayoutElement2[] elements = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(ScriptDirection.ReorderRuns(connector.GetElements(), connector.IsRightToLeft(), trimmed), (LayoutElement2 element) => !string.IsNullOrEmpty(element.GetText())));
				if (CollectionHelpers.HasElements(elements))
				{
					lines.Add(new Pair3<Connector, RunFormatting[]>(connector, System.Array.ConvertAll(elements, (LayoutElement2 element) => element as RunFormatting)));
				}
			}
		}
		lines = System.Linq.Enumerable.ToList(System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(lines, (Pair3<Connector, RunFormatting[]> line) => line.First.GetBounds().Y), (Pair3<Connector, RunFormatting[]> line) => line.Second[0].Bounds().Y));
	}

	private void FillResult(FrameResult result)
	{
		// Nothing is added when no line is above the notes or the body reaches the last line.
		if (lastBodyLineIndex < 0 || lastBodyLineIndex == lines.Count - 1)
		{
			return;
		}
		RunInfo previous = RunInfo.GetEmpty();
		System.Collections.Generic.HashSet<int> unmatched = new System.Collections.Generic.HashSet<int>();
		RunFormatting[] reference = null;
		for (int i = lastBodyLineIndex + 1; i < lines.Count; i++)
		{
			Pair3<Connector, RunFormatting[]> line = lines[i];
			Connector connector = line.First;
			RunFormatting[] runs = line.Second;
			if (runs[0].IsHidden())
			{
				continue;
			}
			// A line starts a new note when its leading runs parse as the next number of the same
			// kind and a matching marker is found in the body.
			if (TryParseNumber(runs, previous.GetKind(), out var number) && IsNextInSequence(number, previous, 1) && TryFindReference(number.GetText(), ref reference))
			{
				noteCount++;
				previous = number;
			}
			else if (!connector.IsRightToLeft() && ScriptDirection.LastStrongIsRtl(runs))
			{
				runs = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<RunFormatting>(ScriptDirection.ReorderRuns(connector.GetElements(), true, trimmed)));
				if (TryParseNumber(runs, previous.GetKind(), out var reorderedNumber) && IsNextInSequence(reorderedNumber, previous, 1) && TryFindReference(reorderedNumber.GetText(), ref reference))
				{
					noteCount++;
					previous = reorderedNumber;
					connector.SetRightToLeft(true);
				}
			}
			// Lines before any number or reference either widen the continuation bounds when the
			// previous page continued, or are remembered as unmatched.
			if (previous.IsEmpty() || reference == null)
			{
				if (previousHasContinuation)
				{
					continuationBounds = (continuationBounds.IsEmpty ? connector.GetBounds() : System.Drawing.RectangleF.Union(continuationBounds, connector.GetBounds()));
					continue;
				}
				if (previous.IsEmpty())
				{
					unmatched.Add(i);
				}
			}
			// Once a reference exists, every later line, numbered or not, is added under the
			// current note count.
			if (reference != null)
			{
				FrameLine frameLine = shapes.AddOrUpdateShape(noteCount, reference, runs[0], previous.GetKind());
				result.Add(connector.GetBounds(), frameLine);
			}
		}
		if (previous.IsEmpty())
		{
			return;
		}
		// Unmatched lines directly below the body are added with count 0 and NumberKind.None,
		// stopping at the first line that is not in the set. When the previous page continued, the
		// set stays empty and nothing is added.
		for (int k = lastBodyLineIndex + 1; k < lines.Count; k++)
		{
			RunFormatting[] firstRuns = lines[0].Second;
			reference = new RunFormatting[1] { firstRuns[0] };
			if (!unmatched.Contains(k))
			{
				break;
			}
			Pair3<Connector, RunFormatting[]> line = lines[k];
			Connector connector = line.First;
			RunFormatting[] runs = line.Second;
			FrameLine frameLine = shapes.AddOrUpdateShape(0, reference, runs[0], NumberKind.None);
			result.Add(connector.GetBounds(), frameLine);
		}
	}

	private bool TryParseNumber(RunFormatting[] runs, NumberKind expectedKind, out RunInfo number)
	{
		string text = string.Empty;
		NumberKind kind = NumberKind.None;
		System.Drawing.RectangleF lastBounds = runs[0].EffectiveBounds();
		foreach (RunFormatting run in runs)
		{
			// Builds the number from the trimmed GetFontName values of the runs, with trailing
			// periods removed. For example, runs giving "1" and "2." produce "12".
			string part = run.GetFontName().Trim().TrimEnd('.');
			NumberKind partKind = NumberParsing.ClassifyKind(text + part);
			if (kind == NumberKind.None)
			{
				kind = partKind;
			}
			if (partKind == NumberKind.Invalid)
			{
				break;
			}
			// The next run must start less than 1 unit past the previous run's right edge, and its
			// classification must not change.
			bool isAdjacent = run.ContentBounds().Left < lastBounds.Right + 1f;
			if (!(partKind == kind && isAdjacent))
			{
				break;
			}
			text += part;
			lastBounds = run.ContentBounds();
		}
		kind = NumberParsing.ResolveKind(text, kind, expectedKind);
		int value = NumberParsing.ParseValue(text, kind);
		number = new RunInfo(value, text, kind);
		// Only a resolved kind other than Invalid and None counts as a number.
		if (kind != NumberKind.Invalid && kind != NumberKind.None)
		{
			return true;
		}
		return false;
	}

	private bool IsNextInSequence(RunInfo current, RunInfo previous, int step)
	{
		if (current == null)
		{
			return false;
		}
		// With no previous number, any number starts the sequence. The forward scan uses step 1
		// and the upward scan uses -1, so after 3 going upward only 2 of the same kind is
		// accepted.
		if (previous == null || previous.GetKind() == NumberKind.None)
		{
			return true;
		}
		if (current.GetNumber() != previous.GetNumber() + step)
		{
			return false;
		}
		return current.GetKind() == previous.GetKind();
	}

	private bool TryFindReference(string text, ref RunFormatting[] reference)
	{
		// Only body lines from searchStartIndex to lastBodyLineIndex are searched. On failure,
		// reference keeps its previous value.
		for (int i = searchStartIndex; i <= lastBodyLineIndex; i++)
		{
			foreach (System.Collections.Generic.IReadOnlyList<RunFormatting> group in GetMarkerGroups(lines[i].Second))
			{
				if (string.Concat(System.Linq.Enumerable.Select(group, (RunFormatting run) => run.GetFontName())) == text)
				{
					reference = System.Linq.Enumerable.ToArray(group);
					// The search restarts on this same line, so a second marker on that line can
					// still be found.
					searchStartIndex = i;
					return true;
				}
			}
		}
		return false;
	}

	private bool TryFindSeparator(PageLayout2 page, System.Collections.Generic.IEnumerable<ShapeItem> items, out ShapeItem separator, out float top)
	{
		separator = null;
		top = 0f;
		foreach (ShapeItem item in items)
		{
			// Keeps the qualifying shape with the greatest top. Since top starts at 0, shapes with
			// a top of 0 or less are never chosen.
			if (IsSeparatorLine(page, item.GetBounds()) && top < item.GetBounds().Top)
			{
				top = item.GetBounds().Y;
				separator = item;
			}
		}
		return separator != null;
	}

	private bool IsSeparatorLine(PageLayout2 page, System.Drawing.RectangleF bounds)
	{
		// The shape must be 130 to page width wide and 0.01 to 4 high, lie below 40% of the page
		// height, and be centered in the left half. On an 800-high page, Y must exceed 320.
		if (bounds.Width >= 130f && bounds.Width <= page.GetWidth())
		{
			float height = bounds.Height;
			if (height >= 0.01f && height <= 4f && bounds.Y > 0.4f * page.GetHeight())
			{
				return GeometryHelper2.GetCenter(bounds).X <= 0.5f * page.GetWidth();
			}
		}
		return false;
	}

	private bool TryFindNotesBoundary(PageLayout2 page, out float boundaryY)
	{
		boundaryY = 0f;
		RunInfo previous = RunInfo.GetEmpty();
		int misses = 0;
		RunFormatting[] runs = null;
		RunFormatting[] previousRuns = null;
		Connector connector = null;
		float top = page.GetHeight();
		float left = page.GetWidth();
		// Scans upward from the last line, expecting numbers to fall by one. More than three
		// misses in a row fails the scan. A miss after a number, on a line not adjacent to the
		// line below, ends the scan.
		for (int i = lines.Count - 1; i >= 0; i--)
		{
			runs = lines[i].Second;
			connector = lines[i].First;
			float runLeft = System.Math.Min(System.Linq.Enumerable.First(runs).Bounds().Left, left);
			// A line further left than any seen so far restarts the sequence if it parses as a
			// number.
			if (runLeft < left)
			{
				left = runLeft;
				if (TryParseNumber(runs, NumberKind.None, out var _))
				{
					previous = RunInfo.GetEmpty();
				}
			}
			if (TryParseNumber(runs, previous.GetKind(), out var number) && IsNextInSequence(number, previous, -1))
			{
				previous = number;
				misses = 0;
				// A bare integer on the bottom line is not kept as the start of the sequence.
				if (i == lines.Count - 1 && IsInteger(runs))
				{
					previous = RunInfo.GetEmpty();
				}
			}
			else
			{
				misses++;
				if (misses > 3)
				{
					return false;
				}
				if (!previous.IsEmpty() && !AreAdjacent(runs, previousRuns))
				{
					break;
				}
			}
			// Top ends as the top of the highest line accepted, misses included.
			top = connector.GetLineBounds().Top;
			previousRuns = runs;
		}
		if (previous != RunInfo.GetEmpty() && runs != null && connector != null)
		{
			System.Drawing.RectangleF lineBounds = connector.GetLineBounds();
			System.Drawing.RectangleF firstBounds = System.Linq.Enumerable.First(runs).Bounds();
			// The stopping line must sit at least two first-run heights above top, and top must
			// not lie in the upper 40% of the page. With a run height of 10, top 500 and a line
			// top of 470, the gap of 30 passes.
			if (!(top - lineBounds.Top < 2f * firstBounds.Height) && !(top < 0.4f * page.GetHeight()))
			{
				// Starts midway between the stopping line's bottom and top, then moves down to the
				// lowest bottom among the lines it crosses, at most lines.Count times.
				float boundary = (lineBounds.Bottom + top) / 2f;
				int attempts = 0;
				System.Collections.Generic.List<Pair3<Connector, RunFormatting[]>> crossing = null;
				while (attempts < lines.Count && (crossing = lines.FindAll((Pair3<Connector, RunFormatting[]> line) => line.First.GetLineBounds().Top < boundary && line.First.GetLineBounds().Bottom > boundary)).Count > 0)
				{
					attempts++;
					boundary = System.Linq.Enumerable.Max(crossing, (Pair3<Connector, RunFormatting[]> line) => line.First.GetLineBounds().Bottom);
				}
				boundaryY = boundary;
				return crossing.Count == 0;
			}
		}
		return false;
	}

	private bool AreAdjacent(RunFormatting[] runs, RunFormatting[] otherRuns)
	{
		if (runs == null || otherRuns == null || runs.Length == 0 || otherRuns.Length == 0)
		{
			return false;
		}
		System.Drawing.RectangleF bounds = runs[0].EffectiveBounds();
		System.Drawing.RectangleF otherBounds = otherRuns[0].EffectiveBounds();
		// The vertical gap between the first runs must not exceed 1.1 times the taller height.
		// Heights 10 and 12 allow a gap of up to 13.2.
		float gap = System.Math.Max(bounds.Top, otherBounds.Top) - System.Math.Min(bounds.Bottom, otherBounds.Bottom);
		float maxGap = System.Math.Max(bounds.Height, otherBounds.Height) * 1.1f;
		return gap <= maxGap;
	}

	private bool IsInteger(RunFormatting[] runs)
	{
		System.Collections.Generic.IEnumerable<string> texts = System.Linq.Enumerable.Select(runs, (RunFormatting run) => run.GetText());
		// int.TryParse with default styles also accepts a sign and surrounding whitespace.
		if (!int.TryParse(string.Join(string.Empty, texts), out var _))
		{
			return false;
		}
		return true;
	}

	private void UpdateResult(FrameResult previous, FrameResult result, float top)
	{
		// The result is marked continued when the notes start less than 50 units below the last
		// body line.
		result.SetContinued(IsCloseToBody(result, top));
		if (previous != null && previous.HasContinuation() && !continuationBounds.IsEmpty && HasSmallerNoteFont())
		{
			result.SetContinuationBounds(continuationBounds);
		}
	}

	private bool IsCloseToBody(FrameResult result, float top)
	{
		if (result.IsContinued() || lastBodyLineIndex < 0)
		{
			return false;
		}
		return top - lines[lastBodyLineIndex].First.GetLineBounds().Bottom < 50f;
	}

	private bool HasSmallerNoteFont()
	{
		if (lastBodyLineIndex < 0 || lastBodyLineIndex == lines.Count - 1)
		{
			return false;
		}
		float noteSize = GetAverageFontSize(lastBodyLineIndex + 1, lines.Count - 1);
		// Averages are taken per run, so a line with many runs weighs more than a line with few.
		return GetAverageFontSize(0, lastBodyLineIndex) - noteSize >= 2f;
	}

	private float GetAverageFontSize(int firstIndex, int lastIndex)
	{
		float total = 0f;
		int count = 0;
		for (int i = firstIndex; i <= lastIndex; i++)
		{
			RunFormatting[] runs = lines[i].Second;
			count += runs.Length;
			total += System.Linq.Enumerable.Sum(runs, (RunFormatting run) => run.GetFontSize());
		}
		return total / (float)count;
	}
}
