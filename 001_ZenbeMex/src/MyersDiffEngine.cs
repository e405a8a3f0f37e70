class MyersDiffEngine
{
	// Sum of the lengths of the current ranges.
	protected int totalLength;
	// Difference of the lengths of the current ranges.
	protected int lengthDelta;

	private int aStart;

	private int bStart;

	// Vector for the forward search, reused to reduce garbage.
	protected readonly int[] forwardVector;
	// Vector for the reverse search, reused to reduce garbage.
	protected readonly int[] reverseVector;

	// Start position of the most recent forward snake.
	protected int forwardStartX;

	// End position of the most recent forward snake.
	protected int forwardEndX;

	protected int reverseStartX;

	protected int reverseEndX;

	protected int startY;

	protected int endY;

	private readonly DiffSequence sequenceA;

	private readonly DiffSequence sequenceB;

	private int lengthA;

	private int lengthB;

	private int aEnd;

	private int bEnd;

	private bool deltaIsOdd;

	private int minLength;

	private int indexOffset;

	private readonly int vectorSize;

	protected MyersDiffEngine(DiffSequence current, DiffSequence found)
	{
		// Cache sequence objects.
		// Sequence of old element data.
		sequenceA = current;
		// Sequence of new element data.
		sequenceB = found;
		// The vectors are sized from the shorter whole sequence once and reused by every recursive
		// call, so subranges never need to grow them.
		minLength = System.Math.Min(current.Length, found.Length);
		// Size of the vectors for the forward and reverse searches.
		vectorSize = 2 * minLength + 2;
		// Holds the farthest x reached on each diagonal, read and written through WrapIndex.
		forwardVector = new int[vectorSize];
		reverseVector = new int[vectorSize];
	}

	/// <summary>
	/// Fills the Changed flags of both sequences; BuildEdits reads only those flags afterwards.
	/// </summary>
	internal void Run()
	{
        MarkChanges(0, sequenceA.Length, 0, sequenceB.Length);
	}

	/// <summary>
	/// Walks the hunks in order, emitting the gap before each as '=' text, then '-' for deleted
	/// text from aText and '+' for inserted text from bText. Hunks must be sorted by StartA and
	/// must not overlap, or Substring gets a negative length.
	/// </summary>
	internal static string RenderDiffText(System.Collections.Generic.IList<DiffHunk> edits, string aText, string bText)
	{
		System.Text.StringBuilder binary = new System.Text.StringBuilder();
		int aPosition = 0;
		foreach (DiffHunk item in edits)
		{
			// Example: aPosition 3 and StartA 7 gives the four unchanged characters from index 3
			// to 6.
			string equalText = aText.Substring(aPosition, item.StartA - aPosition);
			if (equalText.Length > 0)
			{
				AppendEqual(equalText, binary);
			}
			aPosition = item.StartA + item.DeletedCount;
			if (item.DeletedCount > 0)
			{
				string deletedText = aText.Substring(item.StartA, item.DeletedCount);
				if (deletedText.Length > 0)
				{
					AppendDeleted(deletedText, binary);
				}
			}
			if (item.InsertedCount > 0)
			{
				string insertedText = bText.Substring(item.StartB, item.InsertedCount);
				if (insertedText.Length > 0)
				{
					AppendInserted(insertedText, binary);
				}
			}
		}
		// Any text after the last hunk is unchanged and is emitted as one '=' run.
		if (aPosition < aText.Length)
		{
			string tailText = aText.Substring(aPosition, aText.Length - aPosition);
			if (tailText.Length > 0)
			{
				AppendEqual(tailText, binary);
			}
		}
		return binary.ToString();
	}

	/// <summary>
	/// Run must already have marked both sequences; otherwise every element counts as unchanged and
	/// the output is one '=' run.
	/// </summary>
	internal static string ComputeDiffText(DiffSequence aElements, DiffSequence bElements)
	{
        return RenderDiffText(BuildEdits(aElements, bElements), aElements.Elements, bElements.Elements);
	}

	internal static string JoinSequence(DiffSequence elements)
	{
		System.Text.StringBuilder serialized = new System.Text.StringBuilder();
		for (int i = 0; i < elements.Length; i++)
		{
            serialized.Append(MapSymbolChar(elements.Elements[i]));
		}
		return serialized.ToString();
	}

	/// <summary>
	/// Swaps some symbols with private-use code points in both directions, so a symbol and its
	/// private-use partner stay apart in the rendered text. Values below 32 become visible glyphs
	/// so that control codes show up.
	/// </summary>
	internal static char MapSymbolChar(int value)
	{
		if (value == 57613)
		{
			return '¶';
		}
		if (value == 182)
		{
			return '\uE10D';
		}
		if (value == 57614)
		{
			return '§';
		}
		if (value == 167)
		{
			return '\uE10E';
		}
		if (value == 57359)
		{
			return '©';
		}
		if (value == 169)
		{
			return '\uE00F';
		}
		if (value == 57366)
		{
			return '#';
		}
		if (value == 35)
		{
			return '\uE016';
		}
		if (value == 57348)
		{
			return '¤';
		}
		if (value == 164)
		{
			return '\uE004';
		}
		if (value == 57347)
		{
			return '£';
		}
		if (value == 163)
		{
			return '\uE003';
		}
		if (value == 45)
		{
			return '−';
		}
		if (value == 43)
		{
			return '⁺';
		}
		if (value == 61)
		{
			return '⁼';
		}
		// 0 to 9 map to a run of consecutive glyphs starting at 9461.
		if (value < 10)
		{
			return (char)(value + 9461);
		}
		// 10 to 31 map to a run starting at 9398, so 10 becomes 9398 and 31 becomes 9419.
		if (value < 32)
		{
			return (char)(value - 10 + 9398);
		}
		// Any other value is cast straight to char, so values above 65535 wrap.
		return (char)value;
	}

	/// <summary>
	/// Runs one forward step of cost d over every reachable diagonal. When delta is odd, the paths
	/// can only meet during a forward step, so the overlap check happens here.
	/// </summary>
	protected bool TryForwardPath(int d)
	{
		// Bounds on first movement along diagonals. These functions are
		// well-defined for negative values (required in Delta ranges).
		int d2 = d - 2 * System.Math.Max(0, d - lengthB);
		int s = d - 2 * System.Math.Max(0, d - lengthA);

		for (int k2 = -d2; k2 <= s; k2 += 2)
		{
			ExtendForward(k2, d);

			// The reverse diagonal that lies over forward diagonal k2.
			int delta = -(k2 - lengthDelta);
			int limit = d - 1;
			if (deltaIsOdd && (-limit <= delta) && (delta <= limit))
			{
				reverseEndX = reverseVector[WrapIndex(delta)];
				// Once the forward and reverse x values together cover lengthA, the paths overlap
				// and the last forward snake is the middle snake.
				if (forwardEndX + reverseEndX >= lengthA)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Mirror of TryForwardPath. When delta is even, the overlap can only be found during a reverse
	/// step.
	/// </summary>
	protected bool TryReversePath(int d)
	{
		// Bounds on first movement along diagonals. These functions are
		// well-defined for negative values (required in Delta ranges).
		int dd = d - 2 * System.Math.Max(0, d - lengthB);
		int s = d - 2 * System.Math.Max(0, d - lengthA);

		for (int k = -dd; k <= s; k += 2)
		{
			this.ExtendReverse(k, d);

			int delta = -(k - lengthDelta);
			if (!deltaIsOdd && (-d <= delta) && (delta <= d))
			{
				forwardEndX = forwardVector[WrapIndex(delta)];
				if (reverseEndX + forwardEndX >= lengthA)
				{
					return true;
				}
			}
		}

		return false;
	}

	protected bool ElementsMatch(int i, int j)
	{
		int x = i + aStart;
		int y = j + bStart;
		return x < sequenceA.Elements.Length && y < sequenceB.Elements.Length && sequenceA.Elements[x] == sequenceB.Elements[y];
	}

	/// <summary>
	/// Shifts negative diagonals by the larger whole-sequence length so the index is non-negative
	/// before taking the modulo.
	/// </summary>
	protected int WrapIndex(int i)
	{
		return (i + indexOffset) % vectorSize;
	}

	protected virtual SpanMetrics FindMiddleSnake(int aFrom, int aTo, int bFrom, int bTo)
	{
		// Heuristically 'split' the sequences midway, then recursively
		// compute their LCS.
		// Search locations on A and B at which the LCS is known to lie.
		int k = WrapIndex(1);
		forwardVector[k] = 0;
		reverseVector[k] = 0;

		// Rounds half of totalLength up. For example, 7 gives 4, since the two searches meet
		// within that many steps.
		int maxD = totalLength / 2 + totalLength % 2;
		for (int d = 0; d <= maxD; d++)
		{
			if (this.TryForwardPath(d))
			{
                // Forward snake coordinates are relative to the range start, so they are shifted
                // by aFrom and bFrom.
                return new SpanMetrics(aFrom + forwardStartX, bFrom + startY, aFrom + forwardEndX, bFrom + endY);
			}
			if (this.TryReversePath(d))
			{
                // Reverse coordinates count back from the range end, so they are subtracted from
                // aTo and bTo.
                return new SpanMetrics(aTo - reverseEndX, bTo - endY, aTo - reverseStartX, bTo - startY);
			}
		}

		// Null makes MarkChanges mark nothing for this range.
		return null;
	}

	private void SetBounds(int aFrom, int aTo, int bFrom, int bTo)
	{
		this.aStart = aFrom;
		this.bStart = bFrom;

		this.aEnd = aTo;
		this.bEnd = bTo;

		this.lengthA = aTo - aFrom;
		this.lengthB = bTo - bFrom;

		totalLength = lengthA + lengthB;
		lengthDelta = lengthA - lengthB;

		this.deltaIsOdd = lengthDelta % 2 != 0;

		this.minLength = System.Math.Min(lengthA, lengthB);
		// Uses the whole-sequence lengths, not the subrange lengths, so every subrange keeps the
		// same index shift.
		this.indexOffset = System.Math.Max(sequenceA.Length, sequenceB.Length);
	}

	private void ExtendForward(int k, int d)
	{
		// Extend the path to the end of the diagonal.
		// Determine starting position on farthest path ending on this diagonal.
		if (k == -d)
		{
			forwardStartX = forwardVector[WrapIndex(k + 1)];
		}
		else if (k == d)
		{
			forwardStartX = forwardVector[WrapIndex(k - 1)] + 1;
		}
		else
		{
			int k1 = forwardVector[WrapIndex(k + 1)];
			int k2 = forwardVector[WrapIndex(k - 1)];
			// Continues from whichever neighbouring diagonal has gone further. A tie goes to the
			// k-1 neighbour plus one.
			if (k2 < k1)
			{
				forwardStartX = k1;
			}
			else
			{
				forwardStartX = k2 + 1;
			}
		}

		startY = forwardStartX - k;
		forwardEndX = forwardStartX;
		endY = startY;

		// Extend path from starting position.
		while (forwardEndX < lengthA && (endY < lengthB && sequenceA.Elements[aStart + forwardEndX] == sequenceB.Elements[bStart + endY]))
		{
			forwardEndX++;
			endY++;
		}

		// Save extended path endpoint.
		forwardVector[WrapIndex(k)] = forwardEndX;
	}

	/// <summary>
	/// Extends the reverse path along the given diagonal.
	/// </summary>
	private void ExtendReverse(int k, int d)
	{
		// extend the path to the end of the diagonal
		// determine starting position on farthest path ending on this diagonal
		int k1;
		int k2;
		if (k == -d)
		{
			reverseStartX = reverseVector[WrapIndex(k + 1)];
		}
		else if (k == d)
		{
			reverseStartX = reverseVector[WrapIndex(k - 1)] + 1;
		}
		else
		{
			k1 = reverseVector[WrapIndex(k + 1)];
			k2 = reverseVector[WrapIndex(k - 1)];
			if (k2 < k1)
			{
				reverseStartX = k1;
			}
			else
			{
				reverseStartX = k2 + 1;
			}
		}

		startY = reverseStartX - k;
		reverseEndX = reverseStartX;
		endY = startY;

		// extend path from starting position

		int aStartOffset = aStart + lengthA - 1;
		int bStartOffset = bStart + lengthB - 1;
		while (reverseEndX < lengthA && (endY < lengthB && sequenceA.Elements[aStartOffset - reverseEndX] == sequenceB.Elements[bStartOffset - endY]))
		{
			reverseEndX++;
			endY++;
		}

		// save extended path endpoint
		reverseVector[WrapIndex(k)] = reverseEndX;
	}

	/// <summary>
	/// Marks the changed elements within the specified ranges of both
	/// sequences.
	/// </summary>
	/// <param name="aOffset">Start of the range in sequence A.</param>
	/// <param name="aOffset2">End of the range in sequence A.</param>
	/// <param name="bOffset">Start of the range in sequence B.</param>
	/// <param name="bOffset2">End of the range in sequence B.</param>
	private void MarkChanges(int aOffset, int aOffset2, int bOffset, int bOffset2)
	{
		// Cache offsets.

        SetBounds(aOffset, aOffset2, bOffset, bOffset2);
		if (this.lengthA > 0 && lengthB > 0)
		{
			SpanMetrics middleSnakes = this.FindMiddleSnake(aOffset, aOffset2, bOffset, bOffset2);

			if (middleSnakes == null)
			{
				return;
			}

			// A zero-length snake at a corner of the range would recurse on the same range
			// forever. Instead, one element of the longer side is marked and the recursion stops.
			if (middleSnakes.GetSpan() == 0)
			{
                if (middleSnakes.GetLeft() == aOffset && middleSnakes.GetTop() == bOffset || middleSnakes.GetRight() == aOffset2 && middleSnakes.GetBottom() == bOffset2)
				{
					if (this.lengthA > this.lengthB)
					{
						if (this.forwardStartX > 0)
						{
							// If the forward step moved along A, the extra element is taken to be
							// the last one in the range; otherwise it is the first.
							this.sequenceA.Changed[this.aEnd - 1] = true;
						}
						else
						{
							this.sequenceA.Changed[this.aStart] = true;
						}
					}
					else if (this.lengthB > this.lengthA)
					{
						if (this.startY > 0)
						{
							this.sequenceB.Changed[this.bEnd - 1] = true;
						}
						else
						{
							this.sequenceB.Changed[this.bStart] = true;
						}
					}
					return;
				}
			}

			// Recursively compute the left and right sides along
			// the middle snake. 

            this.MarkChanges(aOffset, middleSnakes.GetLeft(), bOffset, middleSnakes.GetTop());
            this.MarkChanges(middleSnakes.GetRight(), aOffset2, middleSnakes.GetBottom(), bOffset2);
            return;
		}

		// Only sequence A holds elements, so all of them are deleted.
		if (this.lengthA > 0)
		{
			for (int i = aOffset; i < aOffset2; i++)
			{
				this.sequenceA.Changed[i] = true;
			}
			return;
		}

		// Only sequence B holds elements, so all of them are inserted.
		if (this.lengthB > 0)
		{
			for (int j = bOffset; j < bOffset2; j++)
			{
				this.sequenceB.Changed[j] = true;
			}
		}
	}

	/// <summary>
	/// Turns the Changed flags into hunks. Each hunk pairs a run of changed A elements with the
	/// changed B run at the matching point, and the common unchanged run after it moves both
	/// cursors forward together.
	/// </summary>
	private static System.Collections.Generic.IList<DiffHunk> BuildEdits(DiffSequence aElements, DiffSequence bElements)
	{
		int i;
		int j;
		int aLength;
		int bLength;
		int eLength;
		System.Collections.Generic.IList<DiffHunk> result = new System.Collections.Generic.List<DiffHunk>();
		i = 0;
		j = 0;
		// -1 means no unchanged A element remains, so everything after i is gathered by the tail
		// step below.
		aLength = FindNextUnchanged(aElements, i);
		while (aLength != -1)
		{
			eLength = aLength - i;
			int bIndex = FindNextUnchanged(bElements, j);
			bLength = bIndex - j;
			if (eLength > 0 || bLength > 0)
			{
				DiffHunk edit = new DiffHunk(i, j, eLength, bLength);
				result.Add(edit);
			}
			// Only steps in lockstep while both sides are unchanged, which keeps i and j aligned.
			int cLength = CountUnchanged(aElements, aLength, bElements, bIndex);
			i = aLength + cLength;
			aLength = FindNextUnchanged(aElements, i);
			j = bIndex + cLength;
		}
		// The tail hunk covers changed elements left at the end of either sequence.
		eLength = CountChanged(aElements, i);
		bLength = CountChanged(bElements, j);
		if (eLength > 0 || bLength > 0)
		{
			DiffHunk edit = new DiffHunk(i, j, eLength, bLength);
			result.Add(edit);
		}
		return result;
	}

	private static string RenderRange(int[] elements, int start, int length)
	{
		// Out-of-range requests yield an empty string, and callers skip empty text.
		if (start < 0 || start + length > elements.Length)
		{
			return string.Empty;
		}
		System.Text.StringBuilder buffer = new System.Text.StringBuilder();
		for (int i = 0; i < length; i++)
		{
			buffer.Append(MapSymbolChar(elements[start + i]));
		}
		return buffer.ToString();
	}

	private static string RenderDiffText(System.Collections.Generic.IList<DiffHunk> edits, int[] aElements, int[] bElements)
	{
		System.Text.StringBuilder binary = new System.Text.StringBuilder();
		int aPosition = 0;
		foreach (DiffHunk item in edits)
		{
			string equalText = RenderRange(aElements, aPosition, item.StartA - aPosition);
			if (equalText.Length > 0)
			{
				AppendEqual(equalText, binary);
			}
			aPosition = item.StartA + item.DeletedCount;
			if (item.DeletedCount > 0)
			{
				string deletedText = RenderRange(aElements, item.StartA, item.DeletedCount);
				if (deletedText.Length > 0)
				{
					AppendDeleted(deletedText, binary);
				}
			}
			if (item.InsertedCount > 0)
			{
				string insertedText = RenderRange(bElements, item.StartB, item.InsertedCount);
				if (insertedText.Length > 0)
				{
					AppendInserted(insertedText, binary);
				}
			}
		}
		if (aPosition < aElements.Length)
		{
			string tailText = RenderRange(aElements, aPosition, aElements.Length - aPosition);
			if (tailText.Length > 0)
			{
				AppendEqual(tailText, binary);
			}
		}
		return binary.ToString();
	}

	private static int FindNextUnchanged(DiffSequence elements, int start)
	{
		for (; start < elements.Length && elements.Changed[start]; start++)
		{
		}
		// Returns -1 when no unchanged element is left, even if start already lay past the end.
		if (start == elements.Length)
		{
			return -1;
		}
		return start;
	}

	private static int CountChanged(DiffSequence elements, int start)
	{
		int i = start;
		for (; i < elements.Length && elements.Changed[i]; i++)
		{
		}
		return i - start;
	}

	private static int CountUnchanged(DiffSequence as1, int start, DiffSequence bs1, int bs1pos)
	{
		int i = start;
		for (int j = bs1pos; i < as1.Length && (!as1.Changed[i] && j < bs1.Length && !bs1.Changed[j]); i++, j++)
		{
		}
		return i - start;
	}

	private static void AppendInserted(string text, System.Text.StringBuilder output)
	{
		AppendWithPrefix(text, '+', output);
	}

	private static void AppendDeleted(string text, System.Text.StringBuilder output)
	{
		AppendWithPrefix(text, '-', output);
	}

	private static void AppendEqual(string text, System.Text.StringBuilder output)
	{
		AppendWithPrefix(text, '=', output);
	}

	private static void AppendWithPrefix(string text, char prefix, System.Text.StringBuilder output)
	{
		output.Append(prefix);
		output.Append(text);
	}

}
