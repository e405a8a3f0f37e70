/*
 * Finds which positions of two integer-code sequences differ and groups them into DiffBlock
 * ranges. Both entry points wrap the inputs in DiffData and let one algorithm set the euop flag of
 * every changed position. They then walk the two flag arrays in step to build blocks, so those
 * flags are the state shared between marking and collecting. DiffSequences diffs characters,
 * optionally lowercased; DiffArrays takes code arrays, lets the caller choose the algorithm, and
 * can count block positions in weighted items instead of codes.
 */
using System;
using System.Collections.Generic;

internal static class TextDiffer
{
	internal static List<DiffBlock> DiffSequences(SequenceInput first, SequenceInput second, bool ignoreCase)
	{
		DiffData[] data = BuildDiffData(first, second, ignoreCase);
		return CollectBlocks(data[0], data[1]);
	}

	private static DiffData[] BuildDiffData(SequenceInput first, SequenceInput second, bool ignoreCase)
	{
		DiffData dataA = new DiffData(ToCodes(first, ignoreCase));
		DiffData dataB = new DiffData(ToCodes(second, ignoreCase));
		// A combined length below sqrt(838860800), about 28,963, uses the greedy trace, which
		// keeps one front per edit count; longer input goes to PatienceDiffer, e.g. 20,000 +
		// 10,000 = 30,000 codes.
		DiffAlgorithm algorithm = (dataA.euoo.Length + dataB.euoo.Length < Math.Sqrt(838860800.0)) ? DiffAlgorithm.MyersGreedy : DiffAlgorithm.Patience;
		switch (algorithm)
		{
		case DiffAlgorithm.MyersGreedy:
			RunGreedy(dataA, dataB);
			break;
		case DiffAlgorithm.Patience:
			PatienceDiffer.cvoz(dataA, dataB);
			break;
		case DiffAlgorithm.Delegated:
			Launcher.Run(dataA, dataB);
			break;
		default:
		{
			int size = dataA.euon + dataB.euon + 1;
			int[] forward = new int[2 * size + 2];
			int[] reverse = new int[2 * size + 2];
			SplitRange(dataA, 0, dataA.euon, dataB, 0, dataB.euon, forward, reverse, algorithm);
			break;
		}
		}
		if (DebugTrace.IsEnabled)
		{
			TraceDiffData(dataA, dataB);
		}
		return new DiffData[]
		{
			dataA,
			dataB
		};
	}

	/// <summary>
	/// Auto uses the same size bound as BuildDiffData but falls back to MatchRuns; an algorithm the
	/// switch doesn't list throws ArgumentOutOfRangeException.
	/// </summary>
	public static List<DiffBlock> DiffArrays(int[] first, int[] second, ItemList4 firstItems, ItemList4 secondItems, DiffAlgorithm algorithm)
	{
		if (algorithm == DiffAlgorithm.Auto)
		{
			algorithm = ((first.Length + second.Length < Math.Sqrt(838860800.0)) ? DiffAlgorithm.MyersGreedy : DiffAlgorithm.MatchRuns);
		}
		DiffData dataA = new DiffData(first);
		DiffData dataB = new DiffData(second);
		switch (algorithm)
		{
		case DiffAlgorithm.Trivial:
			TrivialDiffer.boqy(dataA, dataB);
			break;
		case DiffAlgorithm.Myers:
		case DiffAlgorithm.MyersForward:
			RunLinear(dataA, dataB, algorithm);
			break;
		case DiffAlgorithm.MyersGreedy:
			RunGreedy(dataA, dataB);
			break;
		case DiffAlgorithm.Delegated:
			Launcher.Run(dataA, dataB);
			break;
		case DiffAlgorithm.Patience:
			PatienceDiffer.cvoz(dataA, dataB);
			break;
		case DiffAlgorithm.MatchRuns:
			FindMatchRuns(dataA, dataB, firstItems, secondItems);
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		// Item-weighted collection needs both item lists; if either is null, blocks count plain
		// code positions.
		List<DiffBlock> list = (firstItems == null || secondItems == null) ? CollectBlocks(dataA, dataB) : CollectWeightedBlocks(dataA, dataB, firstItems, secondItems);
		if (DebugTrace.IsEnabled && DebugTrace.IsVerbose)
		{
			TraceBlocks(dataA, dataB, list, firstItems, secondItems);
		}
		return list;
	}

	/// <summary>
	/// Marks every position changed, then collects non-crossing runs of equal codes and clears the
	/// flags they cover. Example: A = [1,2,3], B = [2,3,1] finds the run A[1..2] = B[0..1] at posB
	/// 0 and jumps to posA 3 and posB 2. The scan then wraps and ends, so only A[0] and B[2] stay
	/// changed.
	/// </summary>
	private static void FindMatchRuns(DiffData dataA, DiffData dataB, ItemList4 firstItems, ItemList4 secondItems)
	{
		int sentinel = FindSentinelCode(firstItems);
		TextDiffer.MatchRun[] runs = new TextDiffer.MatchRun[1];
		int count = 0;
		for (int i = 0; i < dataA.euop.Length; i++)
		{
			dataA.euop[i] = true;
		}
		for (int j = 0; j < dataB.euop.Length; j++)
		{
			dataB.euop[j] = true;
		}
		int[] codesA = dataA.euoo;
		int[] codesB = dataB.euoo;
		TextDiffer.MatchRun last = null;
		int posA = 0;
		int posB = 0;
		while (codesA.Length > 0)
		{
			if (posA >= codesA.Length)
			{
				posA = 0;
				posB++;
			}
			if (posB >= codesB.Length)
			{
				break;
			}
			if (codesA[posA] != codesB[posB])
			{
				posA++;
			}
			else
			{
				int startA = posA;
				int startB = posB;
				int length = 1;
				while (startA + length < codesA.Length && startB + length < codesB.Length && codesA[startA + length] == codesB[startB + length])
				{
					length++;
				}
				// A single-code match on the sentinel from FindSentinelCode is never taken as a
				// run on its own.
				if (length == 1 && codesA[startA] == sentinel)
				{
					posA++;
				}
				else
				{
					int endA = (last != null) ? (last.StartA + last.Length) : 0;
					int endB = (last != null) ? (last.StartB + last.Length) : 0;
					// A run starting at or past the end of the last accepted run on both sides is
					// appended directly, which keeps the runs ordered in A and B together.
					if (startA >= endA && startB >= endB)
					{
						if (count >= runs.Length)
						{
							Array.Resize<TextDiffer.MatchRun>(ref runs, runs.Length * 2);
						}
						last = new TextDiffer.MatchRun();
						last.StartA = startA;
						last.StartB = startB;
						last.Length = length;
						runs[count] = last;
						count++;
						posA = startA + length;
						posB = startB + length;
						continue;
					}
					// Otherwise the run crosses earlier runs, so it is first grown backwards over
					// preceding equal codes and its full length is what gets compared.
					while (startA > 0 && startB > 0 && codesA[startA - 1] == codesB[startB - 1])
					{
						startA--;
						startB--;
						length++;
					}
					// A run shorter than the newest accepted one is dropped, and the scan moves
					// one step in A.
					if (last != null && length < last.Length)
					{
						posA++;
					}
					else
					{
						int covered = 0;
						int keep = 0;
						// Sums the lengths of accepted runs, newest first, until reaching one the
						// new run lies wholly after (its index becomes keep) or running out (keep
						// = -1).
						for (int k = count - 1; k >= -1; k--)
						{
							keep = k;
							if (k == -1)
							{
								break;
							}
							TextDiffer.MatchRun run = runs[k];
							if (startA >= run.StartA + run.Length && startB >= run.StartB + run.Length)
							{
								break;
							}
							covered += run.Length;
							if (covered >= length)
							{
								break;
							}
						}
						if (covered >= length)
						{
							posA++;
						}
						else
						{
							// The new run must beat the total it displaces: conflicting runs of 2
							// and 3 (sum 5) are removed for a run of 6, but a run of 5 is rejected
							// at the check above.
							while (count - 1 > keep)
							{
								runs[count - 1] = null;
								count--;
							}
							if (count >= runs.Length)
							{
								Array.Resize<TextDiffer.MatchRun>(ref runs, runs.Length * 2);
							}
							last = new TextDiffer.MatchRun();
							last.StartA = startA;
							last.StartB = startB;
							last.Length = length;
							runs[count] = last;
							count++;
							posA = startA + length;
							posB = startB + length;
						}
					}
				}
			}
		}
		foreach (TextDiffer.MatchRun run in runs)
		{
			if (run != null)
			{
				for (int l = 0; l < run.Length; l++)
				{
					dataA.euop[run.StartA + l] = false;
					dataB.euop[run.StartB + l] = false;
				}
			}
		}
	}

	/// <summary>
	/// Returns bwgk of the first DiffToken whose bnpa equals a fixed StringTable entry, or -1 when
	/// items is null or none match.
	/// </summary>
	private static int FindSentinelCode(ItemList4 items)
	{
		if (items != null)
		{
			for (int i = 0; i < items.cpev(); i++)
			{
				DiffToken token = items[i] as DiffToken;
				if (token != null && token.bnpa == StringTable.cgza(1247032340))
				{
					return token.bwgk;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Each char becomes its UTF-16 code; with ignoreCase it is first lowered by the
	/// culture-sensitive char.ToLower.
	/// </summary>
	private static int[] ToCodes(SequenceInput input, bool ignoreCase)
	{
		int[] array = new int[input.avid()];
		for (int i = 0; i < input.avid(); i++)
		{
			array[i] = (ignoreCase ? char.ToLower(input[i]) : ((int)input[i]));
		}
		return array;
	}

	/// <summary>
	/// Searches forward from (startA, startB) and backward from (endA, endB), one step count at a
	/// time, until the two searches meet. Each search stores the furthest x it reached on each
	/// diagonal k = x - y. The returned SplitPoint holds the start and end of the last move before
	/// the meeting and whether that move advanced only in B.
	/// </summary>
	private static SplitPoint FindMiddleSnake(DiffData dataA, int startA, int endA, DiffData dataB, int startB, int endB, int[] forward, int[] reverse, DiffAlgorithm algorithm)
	{
		int size = dataA.euon + dataB.euon + 1;
		int forwardCenter = startA - startB;
		int reverseCenter = endA - endB;
		// The parity of the length difference decides where overlap can first occur: odd checks
		// after each forward extension, even after each reverse one; e.g. ranges of 5 and 2 give
		// 3, which is odd.
		bool oddDelta = ((endA - startA - (endB - startB)) & 1) != 0;
		int forwardOffset = size - forwardCenter;
		int reverseOffset = size - reverseCenter;
		int maxSteps = (endA - startA + endB - startB) / 2 + 1;
		forward[forwardOffset + forwardCenter + 1] = startA;
		reverse[reverseOffset + reverseCenter - 1] = endA;
		for (int step = 0; step <= maxSteps; step++)
		{
			for (int k = forwardCenter - step; k <= forwardCenter + step; k += 2)
			{
				// Takes the neighbour diagonal that reaches further: coming from k+1 keeps x (a
				// step in B), coming from k-1 adds one to x (a step in A); the band edges have
				// only one neighbour.
				bool down = k == forwardCenter - step || (k != forwardCenter + step && forward[forwardOffset + k - 1] < forward[forwardOffset + k + 1]);
				int fromX = down ? forward[forwardOffset + k + 1] : forward[forwardOffset + k - 1];
				int fromY = fromX - (down ? (k + 1) : (k - 1));
				int x = down ? fromX : (fromX + 1);
				int y = x - k;
				while (x < endA && y < endB && dataA.euoo[x] == dataB.euoo[y])
				{
					x++;
					y++;
				}
				forward[forwardOffset + k] = x;
				if (oddDelta && reverseCenter - step < k && k < reverseCenter + step && reverse[reverseOffset + k] <= forward[forwardOffset + k])
				{
					return new SplitPoint(fromX, fromY, x, y, down);
				}
			}
			for (int k = reverseCenter - step; k <= reverseCenter + step; k += 2)
			{
				bool up = k == reverseCenter + step || (k != reverseCenter - step && reverse[reverseOffset + k - 1] < reverse[reverseOffset + k + 1]);
				int fromX = up ? reverse[reverseOffset + k - 1] : reverse[reverseOffset + k + 1];
				int fromY = fromX - (up ? (k - 1) : (k + 1));
				int x = up ? fromX : (fromX - 1);
				int y = x - k;
				while (x > startA && y > startB && dataA.euoo[x - 1] == dataB.euoo[y - 1])
				{
					x--;
					y--;
				}
				reverse[reverseOffset + k] = x;
				if (!oddDelta && forwardCenter - step <= k && k <= forwardCenter + step && reverse[reverseOffset + k] <= forward[forwardOffset + k])
				{
					// MyersForward rebuilds the split from the forward search's last move on
					// diagonal k instead of using the reverse move.
					if (algorithm == DiffAlgorithm.MyersForward)
					{
						bool forwardDown = k == forwardCenter - step || (k != forwardCenter + step && forward[forwardOffset + k - 1] < forward[forwardOffset + k + 1]);
						int previousK = forwardDown ? (k + 1) : (k - 1);
						fromX = forward[forwardOffset + previousK];
						fromY = fromX - previousK;
						x = forward[forwardOffset + k];
						y = x - k;
						up = forwardDown;
					}
					return new SplitPoint(fromX, fromY, x, y, up);
				}
			}
		}
		throw new InvalidOperationException(StringTable.cgza(1247273466));
	}

	/// <summary>
	/// Runs only the forward search, one edit count d at a time, and keeps every front for
	/// RunGreedy. list[0] is the seed [0] and list[d+1] is the front after d edits, with slot i
	/// standing for diagonal -d + 2i. Example: "ab" against "ab" gives [[0],[2]].
	/// </summary>
	private static IList<int[]> BuildTrace(DiffData dataA, DiffData dataB)
	{
		int lengthA = dataA.euon;
		int lengthB = dataB.euon;
		IList<int[]> list = new List<int[]>();
		int[] front = new int[1];
		list.Add(front);
		for (int d = 0; d <= lengthA + lengthB; d++)
		{
			front = ExtendFront(d, front, dataA, dataB);
			list.Add(front);
			int last = front.Length - 1;
			// ExtendFront stops early once the end is reached and leaves trailing zeros, so these
			// are skipped to find the last filled diagonal and test whether it reached both ends.
			if (front[last] < lengthA && front[last] != 0)
			{
				continue;
			}
			while (last > 0 && front[last] == 0)
			{
				last--;
			}
			int k = -d + last * 2;
			int x = front[last];
			int y = x - k;
			if (x >= lengthA && y >= lengthB)
			{
				break;
			}
		}
		return list;
	}

	private static int[] ExtendFront(int d, int[] previous, DiffData dataA, DiffData dataB)
	{
		int lengthA = dataA.euon;
		int lengthB = dataB.euon;
		int[] front = new int[d + 1];
		int index = 0;
		for (int k = -d; k <= d; k += 2)
		{
			bool down = k == -d || (k != d && previous[index - 1] < previous[index]);
			int start = previous[down ? index : (index - 1)];
			int x = down ? start : (start + 1);
			int y = x - k;
			while (x < lengthA && y < lengthB && dataA.euoo[x] == dataB.euoo[y])
			{
				x++;
				y++;
			}
			front[index] = x;
			index++;
			if (x >= lengthA && y >= lengthB)
			{
				break;
			}
		}
		return front;
	}

	/// <summary>
	/// Walks back from (lengthA, lengthB) through the stored fronts, one edit per d. A move from
	/// k+1 flags B[editY-1] as inserted, and a move from k-1 flags A[editX-1] as removed. For "ab"
	/// against "ab", the single d = 0 step lands at editY 0 and flags nothing.
	/// </summary>
	private static void RunGreedy(DiffData dataA, DiffData dataB)
	{
		IList<int[]> list = BuildTrace(dataA, dataB);
		if (list.Count < 2)
		{
			return;
		}
		int x = dataA.euon;
		int y = dataB.euon;
		int d = list.Count - 2;
		while (x > 0 || y > 0)
		{
			int k = x - y;
			int[] front = list[d];
			bool down = k == -d || (k != d && front[(k - 1 + d) / 2] < front[(k + 1 + d) / 2]);
			int previousK = down ? (k + 1) : (k - 1);
			x = front[(previousK + d) / 2];
			y = x - previousK;
			int editX = down ? x : (x + 1);
			int editY = editX - k;
			if (down)
			{
				if (editY > 0)
				{
					dataB.euop[editY - 1] = true;
				}
			}
			else if (editX > 0)
			{
				dataA.euop[editX - 1] = true;
			}
			d--;
		}
	}

	private static void RunLinear(DiffData dataA, DiffData dataB, DiffAlgorithm algorithm)
	{
		int size = dataA.euon + dataB.euon + 1;
		int length = 2 * size + 1;
		int[] forward = new int[length];
		int[] reverse = new int[length];
		SplitRange(dataA, 0, dataA.euon, dataB, 0, dataB.euon, forward, reverse, algorithm);
	}

	/// <summary>
	/// An empty A range flags all remaining B positions, and an empty B range all remaining A
	/// positions. Otherwise the middle snake's one edit is flagged and both sides of the split
	/// recurse, with bmqy() choosing which coordinates bound each half.
	/// </summary>
	private static void SplitRange(DiffData dataA, int startA, int endA, DiffData dataB, int startB, int endB, int[] forward, int[] reverse, DiffAlgorithm algorithm)
	{
		if (startA == endA)
		{
			while (startB < endB)
			{
				dataB.euop[startB++] = true;
			}
			return;
		}
		if (startB == endB)
		{
			while (startA < endA)
			{
				dataA.euop[startA++] = true;
			}
			return;
		}
		SplitPoint split = FindMiddleSnake(dataA, startA, endA, dataB, startB, endB, forward, reverse, algorithm);
		MarkSplitPoint(split, dataA, dataB);
		if (split.bmqy())
		{
			SplitRange(dataA, startA, split.bmqt(), dataB, startB, split.bmqv(), forward, reverse, algorithm);
			SplitRange(dataA, split.bmqu(), endA, dataB, split.bmqw(), endB, forward, reverse, algorithm);
			return;
		}
		SplitRange(dataA, startA, split.bmqu(), dataB, startB, split.bmqw(), forward, reverse, algorithm);
		SplitRange(dataA, split.bmqt(), endA, dataB, split.bmqv(), endB, forward, reverse, algorithm);
	}

	private static void MarkSplitPoint(SplitPoint split, DiffData dataA, DiffData dataB)
	{
		if (split.bmqz())
		{
			if (split.bmqy())
			{
				if (split.bmqv() >= 0)
				{
					dataB.euop[split.bmqv()] = true;
					return;
				}
			}
			else
			{
				dataB.euop[split.bmqv() - 1] = true;
			}
			return;
		}
		if (split.bmqy())
		{
			dataA.euop[split.bmqt()] = true;
			return;
		}
		dataA.euop[split.bmqt() - 1] = true;
	}

	/// <summary>
	/// Works like CollectBlocks, but block starts and lengths count items rather than codes. A code
	/// whose cpew(code).bnpd() weight w is not 1 advances the item index only when its running
	/// count in counter reaches w, after which w is subtracted. Weight-1 codes advance one item
	/// each.
	/// </summary>
	private static List<DiffBlock> CollectWeightedBlocks(DiffData dataA, DiffData dataB, ItemList4 firstItems, ItemList4 secondItems)
	{
		bool weighted = firstItems != null;
		List<DiffBlock> list = new List<DiffBlock>();
		int posA = 0;
		int posB = 0;
		int itemA = 0;
		int itemB = 0;
		ChangeCounter counter = new ChangeCounter();
		while (posA < dataA.euon || posB < dataB.euon)
		{
			if (posA < dataA.euon && !dataA.euop[posA] && posB < dataB.euon && !dataB.euop[posB])
			{
				int code = dataA.euoo[posA];
				int weight = weighted ? firstItems.cpew(code).bnpd() : 1;
				if (weight == 1)
				{
					itemA++;
					itemB++;
				}
				else
				{
					int seen = counter[code];
					seen = ((!ChangeCounter.evhg(seen)) ? (seen + 1) : 1);
					if (seen < weight)
					{
						counter[code] = seen;
					}
					else
					{
						itemA++;
						itemB++;
						counter[code] = seen - weight;
					}
				}
				posA++;
				posB++;
			}
			else
			{
				int blockStartA = posA;
				int blockStartB = posB;
				int firstItemA = itemA;
				int firstItemB = itemB;
				while (posA < dataA.euon && (posB >= dataB.euon || dataA.euop[posA]))
				{
					int code = dataA.euoo[posA];
					int weight = weighted ? firstItems.cpew(code).bnpd() : 1;
					if (weight != 1)
					{
						int seen = counter[code];
						seen = ((!ChangeCounter.evhg(seen)) ? (seen + 1) : 1);
						if (seen < weight)
						{
							counter[code] = seen;
						}
						else
						{
							// If the block's first completed item ends within fewer than w
							// positions and matches the next item on the other side by bwgk, both
							// block starts skip past it, so that item counts as unchanged.
							if (posA - blockStartA + 1 < weight && itemB == firstItemB && itemA == firstItemA && itemB < secondItems.cpev() && firstItems[itemA].bwgk == secondItems[itemB].bwgk)
							{
								firstItemA++;
								firstItemB++;
								itemB++;
							}
							itemA++;
							counter[code] = seen - weight;
						}
					}
					else
					{
						itemA++;
					}
					posA++;
				}
				while (posB < dataB.euon && (posA >= dataA.euon || dataB.euop[posB]))
				{
					int code = dataB.euoo[posB];
					int weight = weighted ? secondItems.cpew(code).bnpd() : 1;
					if (weight != 1)
					{
						int seen = counter[code];
						seen = ((!ChangeCounter.evhg(seen)) ? (seen + 1) : 1);
						if (seen < weight)
						{
							counter[code] = seen;
						}
						else
						{
							if (posB - blockStartB + 1 < weight && itemB == firstItemB && itemA == firstItemA && itemA < firstItems.cpev() && firstItems[itemA].bwgk == secondItems[itemB].bwgk)
							{
								firstItemA++;
								firstItemB++;
								itemA++;
							}
							itemB++;
							counter[code] = seen - weight;
						}
					}
					else
					{
						itemB++;
					}
					posB++;
				}
				if (firstItemA < itemA || firstItemB < itemB)
				{
					DiffBlock block = null;
					if (list.Count > 0)
					{
						DiffBlock previous = list[list.Count - 1];
						if (firstItemA - (previous.czrv + previous.czrx) == 0)
						{
							previous.czrx += itemA - firstItemA;
							previous.czry += itemB - firstItemB;
						}
						else
						{
							block = new DiffBlock(firstItemA, firstItemB, itemA - firstItemA, itemB - firstItemB);
						}
					}
					else
					{
						block = new DiffBlock(firstItemA, firstItemB, itemA - firstItemA, itemB - firstItemB);
					}
					if (block != null)
					{
						list.Add(block);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Walks both flag arrays together: a pair of clear flags is a match and advances both sides.
	/// Otherwise a run of flagged A positions, then one of flagged B positions, becomes one block,
	/// taking the rest of a side once the other is used up. Example: A flags [F,T,F] and B flags
	/// [F,F] give one block with starts 1, 1 and lengths 1, 0.
	/// </summary>
	private static List<DiffBlock> CollectBlocks(DiffData dataA, DiffData dataB)
	{
		List<DiffBlock> list = new List<DiffBlock>();
		int posA = 0;
		int posB = 0;
		while (posA < dataA.euon || posB < dataB.euon)
		{
			if (posA < dataA.euon && !dataA.euop[posA] && posB < dataB.euon && !dataB.euop[posB])
			{
				posA++;
				posB++;
			}
			else
			{
				int startA = posA;
				int startB = posB;
				while (posA < dataA.euon && (posB >= dataB.euon || dataA.euop[posA]))
				{
					posA++;
				}
				while (posB < dataB.euon && (posA >= dataA.euon || dataB.euop[posB]))
				{
					posB++;
				}
				if (startA < posA || startB < posB)
				{
					DiffBlock item = new DiffBlock
					{
						czrv = startA,
						czrw = startB,
						czrx = posA - startA,
						czry = posB - startB
					};
					list.Add(item);
				}
			}
		}
		return list;
	}

	private static void TraceDiffData(DiffData dataA, DiffData dataB)
	{
		DebugTrace.TraceLine(string.Format(StringTable.cgza(1247273430), DiffFormatter.dobf(dataA), DiffFormatter.dobf(dataB), DiffFormatter.dobf(dataA, dataB)));
	}

	private static void TraceBlocks(DiffData dataA, DiffData dataB, List<DiffBlock> blocks, ItemList4 firstItems, ItemList4 secondItems)
	{
	}

	/// <summary>
	/// One common run: its start in A, its start in B, and a length shared by both.
	/// </summary>
	private sealed class MatchRun
	{
		public override string ToString()
		{
			return string.Format(StringTable.cgza(1247273492), this.StartA, this.StartB, this.Length);
		}

		internal int StartA;

		internal int StartB;

		internal int Length;
	}
}
