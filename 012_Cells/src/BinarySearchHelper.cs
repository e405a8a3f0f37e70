/*
 * Static array helpers in three groups, with no shared state. The sort methods run a stable
 * bottom-up merge sort over one sub-range of an array and can also record, for each output slot,
 * the position the element started at. The rotate methods move a block of elements some distance
 * along an array, sliding the elements it passes over the other way. The search methods look up an
 * integer key from a starting hint in a sorted sequence, returning the position found or a
 * negative insertion point. Each Range search clamps the hint, probes once, then hands a narrowed
 * window to its Bounded partner.
 */
using System;
using System.Collections;

internal abstract class BinarySearchHelper
{
	/// <summary>
	/// Sorts values[start, start + count) ascending and keeps equal elements in their input order.
	/// When indices are tracked, indices[indexStart + k] receives the original position in values
	/// of the element that ends at start + k. Example: start 5 with values 30,10,20 and indexStart
	/// 0 leaves 10,20,30 in values and 6,7,5 in indices.
	/// </summary>
	public static void SortIntsWithIndices(int[] values, int start, int count, int[] indices, int indexStart)
	{
		int pos;
		int runLength;
		int[] source;
		// Index output happens only if indexStart is not negative, indices is not null and at
		// least count slots remain from indexStart; otherwise indices is left untouched and only
		// values are sorted.
		bool trackIndices = indexStart > -1 && indices != null && !(indices.Length - indexStart < count);
		if (count == 0)
		{
			return;
		}
		if (count == 1)
		{
			if (trackIndices)
			{
				indices[indexStart] = start;
			}
			return;
		}
		if (count == 2)
		{
			int second = values[start + 1];
			// The comparison is strict, so two equal elements keep their order; the same rule
			// keeps every later step stable.
			if (second < values[start])
			{
				values[start + 1] = values[start];
				values[start] = second;
				if (trackIndices)
				{
					indices[indexStart] = start + 1;
					indices[indexStart + 1] = start;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart] = start;
				indices[indexStart + 1] = start + 1;
			}
			return;
		}
		// The first pass sorts each adjacent pair in place. It also checks whether every raw
		// element after the first pair is nondecreasing and no smaller than that pair's maximum.
		// If so, the pair swaps alone finish the sort and no scratch buffer is needed: 2,1,3,4
		// returns after one swap.
		pos = start + 1;
		int left = values[start];
		int right = values[pos];
		int maxSoFar = Math.Max(left, right);
		bool sorted = true;
		while (true)
		{
			if (left > right)
			{
				values[pos - 1] = right;
				values[pos] = left;
				if (trackIndices)
				{
					// Index slots are offset by indexStart + (pos - start); after a swap, the slot
					// for pos - 1 records pos as its origin, and the reverse.
					indices[indexStart + pos - start - 1] = pos;
					indices[indexStart + pos - start] = pos - 1;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart + pos - start - 1] = pos - 1;
				indices[indexStart + pos - start] = pos;
			}
			pos++;
			if (pos == start + count)
			{
				break;
			}
			left = values[pos];
			if (sorted)
			{
				// Failing this check only stops further checks; the pair swaps still run to the
				// end of the range.
				if (left < maxSoFar)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = left;
				}
			}
			// With an odd count, the last element has no partner and stays where it is. Its own
			// position is written as its index when the loop reaches the end at this point.
			pos++;
			if (pos == start + count)
			{
				if (!trackIndices)
				{
					break;
				}
				indices[indexStart + count - 1] = pos - 1;
				break;
			}
			right = values[pos];
			if (sorted)
			{
				if (right < maxSoFar)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = right;
				}
			}
		}
		if (sorted)
		{
			return;
		}
		// The merge passes alternate between values (offset start) and a scratch array of length
		// count (offset 0). Each pass reads source and writes target, and indices and
		// targetIndices follow the same alternation, so their offsets match.
		source = values;
		int[] sourceIndices = indices;
		int[] target = new int[count];
		int[] targetIndices = null;
		if (trackIndices)
		{
			targetIndices = new int[count];
		}
		// The run length doubles while a second run can still exist. The pass where 2 * runLength
		// reaches count merges a single block, so sorted stays true there. The loop therefore
		// always ends through the sorted break below, with the full result in target.
		for (runLength = 2; runLength < count; runLength <<= 1)
		{
			int indexPos;
			int end;
			int outPos;
			int indexOutPos;
			// The reference test on values selects the coordinates. pos is the first element of
			// the right run of the current pair, indexPos is the matching slot in sourceIndices,
			// end is one past the last element, and outPos and indexOutPos are the write
			// positions.
			if (source == values)
			{
				pos = start + runLength;
				indexPos = indexStart + runLength;
				end = start + count;
				outPos = 0;
				indexOutPos = 0;
			}
			else
			{
				pos = runLength;
				indexPos = runLength;
				end = count;
				outPos = start;
				indexOutPos = indexStart;
			}
			left = source[pos - runLength];
			right = source[pos];
			// This seed is replaced by the last merged element as soon as the first block is
			// finished.
			maxSoFar = Math.Min(left, right);
			sorted = true;
			while (true)
			{
				int leftTaken = 0;
				int rightTaken = 0;
				while (true)
				{
					// The right element is taken first only when it is strictly smaller, so on
					// ties the left run wins. Each value and its origin index are written at the
					// same step.
					if (left > right)
					{
						target[outPos++] = right;
						if (trackIndices)
						{
							targetIndices[indexOutPos++] = sourceIndices[indexPos + rightTaken];
						}
						rightTaken++;
						// The right run ends after runLength elements, or earlier at end when the
						// final run is short. What is left of the left run is then copied as one
						// block.
						if (rightTaken == runLength || pos + rightTaken >= end)
						{
							Array.Copy(source, pos - runLength + leftTaken, target, outPos, runLength - leftTaken);
							outPos += runLength - leftTaken;
							if (trackIndices)
							{
								Array.Copy(sourceIndices, indexPos - runLength + leftTaken, targetIndices, indexOutPos, runLength - leftTaken);
								indexOutPos += runLength - leftTaken;
							}
							break;
						}
						right = source[pos + rightTaken];
						continue;
					}
					target[outPos++] = left;
					if (trackIndices)
					{
						targetIndices[indexOutPos++] = sourceIndices[indexPos - runLength + leftTaken];
					}
					leftTaken++;
					if (leftTaken == runLength)
					{
						// The left run is used up. The rest of the right run is copied, capped by
						// end for a short final run. Example: offset 0, end 7, runLength 4, pos 4
						// and rightTaken 1 give min(2, 3) = 2 elements.
						int remaining = Math.Min(end - pos - rightTaken, runLength - rightTaken);
						Array.Copy(source, pos + rightTaken, target, outPos, remaining);
						outPos += remaining;
						if (trackIndices)
						{
							Array.Copy(sourceIndices, indexPos + rightTaken, targetIndices, indexOutPos, remaining);
							indexOutPos += remaining;
						}
						break;
					}
					left = source[pos - runLength + leftTaken];
				}
				// The merged block ends with its largest element. The next block's smallest
				// element is the lower of its two run heads, so checking both heads against
				// maxSoFar tells whether the two blocks already join in order.
				if (sorted)
				{
					maxSoFar = target[outPos - 1];
				}
				pos += runLength;
				if (pos >= end)
				{
					break;
				}
				indexPos += runLength;
				left = source[pos];
				if (sorted && left < maxSoFar)
				{
					sorted = false;
				}
				// If no right run follows this left run, the left run was already sorted by an
				// earlier pass and is copied over unchanged. indexPos still points at the start of
				// that run.
				pos += runLength;
				if (pos >= end)
				{
					pos -= runLength;
					Array.Copy(source, pos, target, outPos, end - pos);
					if (!trackIndices)
					{
						break;
					}
					Array.Copy(sourceIndices, indexPos, targetIndices, indexOutPos, end - pos);
					break;
				}
				indexPos += runLength;
				right = source[pos];
				if (sorted && right < maxSoFar)
				{
					sorted = false;
				}
			}
			// Every block boundary in this pass was in order, so target holds the whole sorted
			// range and no further pass is needed.
			if (sorted)
			{
				break;
			}
			// The array just written becomes the next source, and the index arrays are exchanged
			// in step with it.
			if (source == values)
			{
				source = target;
				target = values;
				sourceIndices = targetIndices;
				targetIndices = indices;
			}
			else
			{
				target = source;
				source = values;
				targetIndices = sourceIndices;
				sourceIndices = indices;
			}
		}
		// The result needs copying back only if it ended in the scratch array; a pass that read
		// from scratch wrote straight into values at start.
		if (target != values)
		{
			Array.Copy(target, 0, values, start, count);
			if (trackIndices)
			{
				Array.Copy(targetIndices, 0, indices, indexStart, count);
			}
		}
	}

	/// <summary>
	/// Same algorithm, index layout and early exits as SortIntsWithIndices, with elements ordered
	/// by the double &lt; and &gt; operators.
	/// </summary>
	public static void SortDoublesWithIndices(double[] values, int start, int count, int[] indices, int indexStart)
	{
		int pos;
		int runLength;
		double[] source;
		bool trackIndices = indexStart > -1 && indices != null && !(indices.Length - indexStart < count);
		if (count == 0)
		{
			return;
		}
		if (count == 1)
		{
			if (trackIndices)
			{
				indices[indexStart] = start;
			}
			return;
		}
		if (count == 2)
		{
			double second = values[start + 1];
			if (second < values[start])
			{
				values[start + 1] = values[start];
				values[start] = second;
				if (trackIndices)
				{
					indices[indexStart] = start + 1;
					indices[indexStart + 1] = start;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart] = start;
				indices[indexStart + 1] = start + 1;
			}
			return;
		}
		pos = start + 1;
		double left = values[start];
		double right = values[pos];
		double maxSoFar = Math.Max(left, right);
		bool sorted = true;
		while (true)
		{
			if (left > right)
			{
				values[pos - 1] = right;
				values[pos] = left;
				if (trackIndices)
				{
					indices[indexStart + pos - start - 1] = pos;
					indices[indexStart + pos - start] = pos - 1;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart + pos - start - 1] = pos - 1;
				indices[indexStart + pos - start] = pos;
			}
			pos++;
			if (pos == start + count)
			{
				break;
			}
			left = values[pos];
			if (sorted)
			{
				if (left < maxSoFar)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = left;
				}
			}
			pos++;
			if (pos == start + count)
			{
				if (!trackIndices)
				{
					break;
				}
				indices[indexStart + count - 1] = pos - 1;
				break;
			}
			right = values[pos];
			if (sorted)
			{
				if (right < maxSoFar)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = right;
				}
			}
		}
		if (sorted)
		{
			return;
		}
		source = values;
		int[] sourceIndices = indices;
		double[] target = new double[count];
		int[] targetIndices = null;
		if (trackIndices)
		{
			targetIndices = new int[count];
		}
		for (runLength = 2; runLength < count; runLength <<= 1)
		{
			int indexPos;
			int end;
			int outPos;
			int indexOutPos;
			if (source == values)
			{
				pos = start + runLength;
				indexPos = indexStart + runLength;
				end = start + count;
				outPos = 0;
				indexOutPos = 0;
			}
			else
			{
				pos = runLength;
				indexPos = runLength;
				end = count;
				outPos = start;
				indexOutPos = indexStart;
			}
			left = source[pos - runLength];
			right = source[pos];
			maxSoFar = Math.Min(left, right);
			sorted = true;
			while (true)
			{
				int leftTaken = 0;
				int rightTaken = 0;
				while (true)
				{
					if (left > right)
					{
						target[outPos++] = right;
						if (trackIndices)
						{
							targetIndices[indexOutPos++] = sourceIndices[indexPos + rightTaken];
						}
						rightTaken++;
						if (rightTaken == runLength || pos + rightTaken >= end)
						{
							Array.Copy(source, pos - runLength + leftTaken, target, outPos, runLength - leftTaken);
							outPos += runLength - leftTaken;
							if (trackIndices)
							{
								Array.Copy(sourceIndices, indexPos - runLength + leftTaken, targetIndices, indexOutPos, runLength - leftTaken);
								indexOutPos += runLength - leftTaken;
							}
							break;
						}
						right = source[pos + rightTaken];
						continue;
					}
					target[outPos++] = left;
					if (trackIndices)
					{
						targetIndices[indexOutPos++] = sourceIndices[indexPos - runLength + leftTaken];
					}
					leftTaken++;
					if (leftTaken == runLength)
					{
						int remaining = Math.Min(end - pos - rightTaken, runLength - rightTaken);
						Array.Copy(source, pos + rightTaken, target, outPos, remaining);
						outPos += remaining;
						if (trackIndices)
						{
							Array.Copy(sourceIndices, indexPos + rightTaken, targetIndices, indexOutPos, remaining);
							indexOutPos += remaining;
						}
						break;
					}
					left = source[pos - runLength + leftTaken];
				}
				if (sorted)
				{
					maxSoFar = target[outPos - 1];
				}
				pos += runLength;
				if (pos >= end)
				{
					break;
				}
				indexPos += runLength;
				left = source[pos];
				if (sorted && left < maxSoFar)
				{
					sorted = false;
				}
				pos += runLength;
				if (pos >= end)
				{
					pos -= runLength;
					Array.Copy(source, pos, target, outPos, end - pos);
					if (!trackIndices)
					{
						break;
					}
					Array.Copy(sourceIndices, indexPos, targetIndices, indexOutPos, end - pos);
					break;
				}
				indexPos += runLength;
				right = source[pos];
				if (sorted && right < maxSoFar)
				{
					sorted = false;
				}
			}
			if (sorted)
			{
				break;
			}
			if (source == values)
			{
				source = target;
				target = values;
				sourceIndices = targetIndices;
				targetIndices = indices;
			}
			else
			{
				target = source;
				source = values;
				targetIndices = sourceIndices;
				sourceIndices = indices;
			}
		}
		if (target != values)
		{
			Array.Copy(target, 0, values, start, count);
			if (trackIndices)
			{
				Array.Copy(targetIndices, 0, indices, indexStart, count);
			}
		}
	}

	/// <summary>
	/// Same algorithm as SortIntsWithIndices, with elements ordered by CompareTo. A right element
	/// is placed first only when the left one compares greater, so ties keep their input order.
	/// </summary>
	public static void SortComparablesWithIndices(IComparable[] values, int start, int count, int[] indices, int indexStart)
	{
		int pos;
		int runLength;
		IComparable left;
		IComparable right;
		IComparable[] source;
		bool trackIndices = indexStart > -1 && indices != null && !(indices.Length - indexStart < count);
		if (count == 0)
		{
			return;
		}
		if (count == 1)
		{
			if (trackIndices)
			{
				indices[indexStart] = start;
			}
			return;
		}
		if (count == 2)
		{
			IComparable second = values[start + 1];
			if (second.CompareTo(values[start]) < 0)
			{
				values[start + 1] = values[start];
				values[start] = second;
				if (trackIndices)
				{
					indices[indexStart] = start + 1;
					indices[indexStart + 1] = start;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart] = start;
				indices[indexStart + 1] = start + 1;
			}
			return;
		}
		pos = start + 1;
		left = values[start];
		right = values[pos];
		// The left element is kept as the maximum only when it compares strictly greater; on a tie
		// the right one is held.
		IComparable maxSoFar = (left.CompareTo(right) > 0) ? left : right;
		bool sorted = true;
		while (true)
		{
			if (left.CompareTo(right) > 0)
			{
				values[pos - 1] = right;
				values[pos] = left;
				if (trackIndices)
				{
					indices[indexStart + pos - start - 1] = pos;
					indices[indexStart + pos - start] = pos - 1;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart + pos - start - 1] = pos - 1;
				indices[indexStart + pos - start] = pos;
			}
			pos++;
			if (pos == start + count)
			{
				break;
			}
			left = values[pos];
			if (sorted)
			{
				if (left.CompareTo(maxSoFar) < 0)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = left;
				}
			}
			pos++;
			if (pos == start + count)
			{
				if (!trackIndices)
				{
					break;
				}
				indices[indexStart + count - 1] = pos - 1;
				break;
			}
			right = values[pos];
			if (sorted)
			{
				if (right.CompareTo(maxSoFar) < 0)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = right;
				}
			}
		}
		if (sorted)
		{
			return;
		}
		source = values;
		int[] sourceIndices = indices;
		IComparable[] target = new IComparable[count];
		int[] targetIndices = null;
		if (trackIndices)
		{
			targetIndices = new int[count];
		}
		for (runLength = 2; runLength < count; runLength <<= 1)
		{
			int indexPos;
			int end;
			int outPos;
			int indexOutPos;
			if (source == values)
			{
				pos = start + runLength;
				indexPos = indexStart + runLength;
				end = start + count;
				outPos = 0;
				indexOutPos = 0;
			}
			else
			{
				pos = runLength;
				indexPos = runLength;
				end = count;
				outPos = start;
				indexOutPos = indexStart;
			}
			left = source[pos - runLength];
			right = source[pos];
			// Only a seed; the first merged block replaces it before any comparison uses it.
			maxSoFar = (left.CompareTo(right) < 0) ? left : right;
			sorted = true;
			while (true)
			{
				int leftTaken = 0;
				int rightTaken = 0;
				while (true)
				{
					if (left.CompareTo(right) > 0)
					{
						target[outPos++] = right;
						if (trackIndices)
						{
							targetIndices[indexOutPos++] = sourceIndices[indexPos + rightTaken];
						}
						rightTaken++;
						if (rightTaken == runLength || pos + rightTaken >= end)
						{
							Array.Copy(source, pos - runLength + leftTaken, target, outPos, runLength - leftTaken);
							outPos += runLength - leftTaken;
							if (trackIndices)
							{
								Array.Copy(sourceIndices, indexPos - runLength + leftTaken, targetIndices, indexOutPos, runLength - leftTaken);
								indexOutPos += runLength - leftTaken;
							}
							break;
						}
						right = source[pos + rightTaken];
						continue;
					}
					target[outPos++] = left;
					if (trackIndices)
					{
						targetIndices[indexOutPos++] = sourceIndices[indexPos - runLength + leftTaken];
					}
					leftTaken++;
					if (leftTaken == runLength)
					{
						int remaining = Math.Min(end - pos - rightTaken, runLength - rightTaken);
						Array.Copy(source, pos + rightTaken, target, outPos, remaining);
						outPos += remaining;
						if (trackIndices)
						{
							Array.Copy(sourceIndices, indexPos + rightTaken, targetIndices, indexOutPos, remaining);
							indexOutPos += remaining;
						}
						break;
					}
					left = source[pos - runLength + leftTaken];
				}
				if (sorted)
				{
					maxSoFar = target[outPos - 1];
				}
				pos += runLength;
				if (pos >= end)
				{
					break;
				}
				indexPos += runLength;
				left = source[pos];
				if (sorted && left.CompareTo(maxSoFar) < 0)
				{
					sorted = false;
				}
				pos += runLength;
				if (pos >= end)
				{
					pos -= runLength;
					Array.Copy(source, pos, target, outPos, end - pos);
					if (!trackIndices)
					{
						break;
					}
					Array.Copy(sourceIndices, indexPos, targetIndices, indexOutPos, end - pos);
					break;
				}
				indexPos += runLength;
				right = source[pos];
				if (sorted && right.CompareTo(maxSoFar) < 0)
				{
					sorted = false;
				}
			}
			if (sorted)
			{
				break;
			}
			if (source == values)
			{
				source = target;
				target = values;
				sourceIndices = targetIndices;
				targetIndices = indices;
			}
			else
			{
				target = source;
				source = values;
				targetIndices = sourceIndices;
				sourceIndices = indices;
			}
		}
		if (target != values)
		{
			Array.Copy(target, 0, values, start, count);
			if (trackIndices)
			{
				Array.Copy(targetIndices, 0, indices, indexStart, count);
			}
		}
	}

	/// <summary>
	/// Same algorithm as SortIntsWithIndices, with the order set by comparer.Compare(a, b). The
	/// comparer is first called only when count is at least 2.
	/// </summary>
	public static void SortObjectsWithIndices(object[] values, int start, int count, int[] indices, int indexStart, IComparer comparer)
	{
		int pos;
		int runLength;
		object left;
		object right;
		object[] source;
		bool trackIndices = indexStart > -1 && indices != null && !(indices.Length - indexStart < count);
		if (count == 0)
		{
			return;
		}
		if (count == 1)
		{
			if (trackIndices)
			{
				indices[indexStart] = start;
			}
			return;
		}
		if (count == 2)
		{
			object second = values[start + 1];
			if (comparer.Compare(second, values[start]) < 0)
			{
				values[start + 1] = values[start];
				values[start] = second;
				if (trackIndices)
				{
					indices[indexStart] = start + 1;
					indices[indexStart + 1] = start;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart] = start;
				indices[indexStart + 1] = start + 1;
			}
			return;
		}
		pos = start + 1;
		left = values[start];
		right = values[pos];
		object maxSoFar = (comparer.Compare(left, right) > 0) ? left : right;
		bool sorted = true;
		while (true)
		{
			if (comparer.Compare(left, right) > 0)
			{
				values[pos - 1] = right;
				values[pos] = left;
				if (trackIndices)
				{
					indices[indexStart + pos - start - 1] = pos;
					indices[indexStart + pos - start] = pos - 1;
				}
			}
			else if (trackIndices)
			{
				indices[indexStart + pos - start - 1] = pos - 1;
				indices[indexStart + pos - start] = pos;
			}
			pos++;
			if (pos == start + count)
			{
				break;
			}
			left = values[pos];
			if (sorted)
			{
				if (comparer.Compare(left, maxSoFar) < 0)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = left;
				}
			}
			pos++;
			if (pos == start + count)
			{
				if (!trackIndices)
				{
					break;
				}
				indices[indexStart + count - 1] = pos - 1;
				break;
			}
			right = values[pos];
			if (sorted)
			{
				if (comparer.Compare(right, maxSoFar) < 0)
				{
					sorted = false;
				}
				else
				{
					maxSoFar = right;
				}
			}
		}
		if (sorted)
		{
			return;
		}
		source = values;
		int[] sourceIndices = indices;
		object[] target = new object[count];
		int[] targetIndices = null;
		if (trackIndices)
		{
			targetIndices = new int[count];
		}
		for (runLength = 2; runLength < count; runLength <<= 1)
		{
			int indexPos;
			int end;
			int outPos;
			int indexOutPos;
			if (source == values)
			{
				pos = start + runLength;
				indexPos = indexStart + runLength;
				end = start + count;
				outPos = 0;
				indexOutPos = 0;
			}
			else
			{
				pos = runLength;
				indexPos = runLength;
				end = count;
				outPos = start;
				indexOutPos = indexStart;
			}
			left = source[pos - runLength];
			right = source[pos];
			maxSoFar = (comparer.Compare(left, right) < 0) ? left : right;
			sorted = true;
			while (true)
			{
				int leftTaken = 0;
				int rightTaken = 0;
				while (true)
				{
					if (comparer.Compare(left, right) > 0)
					{
						target[outPos++] = right;
						if (trackIndices)
						{
							targetIndices[indexOutPos++] = sourceIndices[indexPos + rightTaken];
						}
						rightTaken++;
						if (rightTaken == runLength || pos + rightTaken >= end)
						{
							Array.Copy(source, pos - runLength + leftTaken, target, outPos, runLength - leftTaken);
							outPos += runLength - leftTaken;
							if (trackIndices)
							{
								Array.Copy(sourceIndices, indexPos - runLength + leftTaken, targetIndices, indexOutPos, runLength - leftTaken);
								indexOutPos += runLength - leftTaken;
							}
							break;
						}
						right = source[pos + rightTaken];
						continue;
					}
					target[outPos++] = left;
					if (trackIndices)
					{
						targetIndices[indexOutPos++] = sourceIndices[indexPos - runLength + leftTaken];
					}
					leftTaken++;
					if (leftTaken == runLength)
					{
						int remaining = Math.Min(end - pos - rightTaken, runLength - rightTaken);
						Array.Copy(source, pos + rightTaken, target, outPos, remaining);
						outPos += remaining;
						if (trackIndices)
						{
							Array.Copy(sourceIndices, indexPos + rightTaken, targetIndices, indexOutPos, remaining);
							indexOutPos += remaining;
						}
						break;
					}
					left = source[pos - runLength + leftTaken];
				}
				if (sorted)
				{
					maxSoFar = target[outPos - 1];
				}
				pos += runLength;
				if (pos >= end)
				{
					break;
				}
				indexPos += runLength;
				left = source[pos];
				if (sorted && comparer.Compare(left, maxSoFar) < 0)
				{
					sorted = false;
				}
				pos += runLength;
				if (pos >= end)
				{
					pos -= runLength;
					Array.Copy(source, pos, target, outPos, end - pos);
					if (!trackIndices)
					{
						break;
					}
					Array.Copy(sourceIndices, indexPos, targetIndices, indexOutPos, end - pos);
					break;
				}
				indexPos += runLength;
				right = source[pos];
				if (sorted && comparer.Compare(right, maxSoFar) < 0)
				{
					sorted = false;
				}
			}
			if (sorted)
			{
				break;
			}
			if (source == values)
			{
				source = target;
				target = values;
				sourceIndices = targetIndices;
				targetIndices = indices;
			}
			else
			{
				target = source;
				source = values;
				targetIndices = sourceIndices;
				sourceIndices = indices;
			}
		}
		if (target != values)
		{
			Array.Copy(target, 0, values, start, count);
			if (trackIndices)
			{
				Array.Copy(targetIndices, 0, indices, indexStart, count);
			}
		}
	}

	/// <summary>
	/// Moves the block of length elements at start by shift positions, where a negative shift means
	/// lower indices. The elements it passes over slide the other way to fill the gap. Example:
	/// a,b,c,d,e with start 0, length 2 and shift 3 becomes c,d,e,a,b. The range from start +
	/// min(shift, 0) to start + length + max(shift, 0) must lie inside the array.
	/// </summary>
	public static void RotateObjects(object[] values, int start, int length, int shift)
	{
		int i;
		// A single element is moved by sliding its neighbours one step each, with no temporary
		// array.
		if (length == 1)
		{
			object moved = values[start];
			if (shift == 1 || shift == -1)
			{
				values[start] = values[start + shift];
				values[start + shift] = moved;
				return;
			}
			// Example: start 5 and shift -3 put the element from 5 at 2, and the elements at 2 to
			// 4 move up to 3 to 5.
			if (shift < 0)
			{
				for (i = start; i > start + shift; i--)
				{
					values[i] = values[i - 1];
				}
				values[start + shift] = moved;
				return;
			}
			for (i = start; i < start + shift; i++)
			{
				values[i] = values[i + 1];
			}
			values[start + shift] = moved;
			return;
		}
		// Moving the block left by k equals moving the k elements before it right by length, so
		// the roles are swapped. Example: start 5, length 3, shift -2 becomes start 3, length 2,
		// shift 3.
		if (shift < 0)
		{
			start += shift;
			int oldShift = shift;
			shift = length;
			length = -oldShift;
		}
		// Two equal adjacent blocks are exchanged element by element, with no buffer.
		if (shift == length)
		{
			for (i = start + length - 1; i >= start; i--)
			{
				object swap = values[i];
				values[i] = values[i + shift];
				values[i + shift] = swap;
			}
			return;
		}
		// Only the smaller piece is buffered: the shift elements after the block are saved, and
		// the block moves right with one overlapping Array.Copy. Array.Copy handles overlap as if
		// through a temporary copy. The saved elements then go at start.
		if (shift < length)
		{
			object[] tail = new object[shift];
			Array.Copy(values, start + length, tail, 0, tail.Length);
			Array.Copy(values, start, values, start + shift, length);
			Array.Copy(tail, 0, values, start, tail.Length);
			return;
		}
		// Here the block is the smaller piece: it is saved, the shift elements after it move down
		// by length, and it is written back at start + shift.
		object[] head = new object[length];
		Array.Copy(values, start, head, 0, head.Length);
		Array.Copy(values, start + length, values, start, shift);
		Array.Copy(head, 0, values, start + shift, head.Length);
	}

	/// <summary>
	/// Same steps and bounds as RotateObjects, for int arrays.
	/// </summary>
	public static void RotateInts(int[] values, int start, int length, int shift)
	{
		int i;
		if (length == 1)
		{
			int moved = values[start];
			if (shift == 1 || shift == -1)
			{
				values[start] = values[start + shift];
				values[start + shift] = moved;
				return;
			}
			if (shift < 0)
			{
				for (i = start; i > start + shift; i--)
				{
					values[i] = values[i - 1];
				}
				values[start + shift] = moved;
				return;
			}
			for (i = start; i < start + shift; i++)
			{
				values[i] = values[i + 1];
			}
			values[start + shift] = moved;
			return;
		}
		if (shift < 0)
		{
			start += shift;
			int oldShift = shift;
			shift = length;
			length = -oldShift;
		}
		if (shift == length)
		{
			for (i = start + length - 1; i >= start; i--)
			{
				int swap = values[i];
				values[i] = values[i + shift];
				values[i + shift] = swap;
			}
			return;
		}
		if (shift < length)
		{
			int[] tail = new int[shift];
			Array.Copy(values, start + length, tail, 0, tail.Length);
			Array.Copy(values, start, values, start + shift, length);
			Array.Copy(tail, 0, values, start, tail.Length);
			return;
		}
		int[] head = new int[length];
		Array.Copy(values, start, head, 0, head.Length);
		Array.Copy(values, start + length, values, start, shift);
		Array.Copy(head, 0, values, start + shift, head.Length);
	}

	/// <summary>
	/// Same steps and bounds as RotateObjects, for long arrays.
	/// </summary>
	public static void RotateLongs(long[] values, int start, int length, int shift)
	{
		int i;
		if (length == 1)
		{
			long moved = values[start];
			if (shift == 1 || shift == -1)
			{
				values[start] = values[start + shift];
				values[start + shift] = moved;
				return;
			}
			if (shift < 0)
			{
				for (i = start; i > start + shift; i--)
				{
					values[i] = values[i - 1];
				}
				values[start + shift] = moved;
				return;
			}
			for (i = start; i < start + shift; i++)
			{
				values[i] = values[i + 1];
			}
			values[start + shift] = moved;
			return;
		}
		if (shift < 0)
		{
			start += shift;
			int oldShift = shift;
			shift = length;
			length = -oldShift;
		}
		if (shift == length)
		{
			for (i = start + length - 1; i >= start; i--)
			{
				long swap = values[i];
				values[i] = values[i + shift];
				values[i + shift] = swap;
			}
			return;
		}
		if (shift < length)
		{
			long[] tail = new long[shift];
			Array.Copy(values, start + length, tail, 0, tail.Length);
			Array.Copy(values, start, values, start + shift, length);
			Array.Copy(tail, 0, values, start, tail.Length);
			return;
		}
		long[] head = new long[length];
		Array.Copy(values, start, head, 0, head.Length);
		Array.Copy(values, start + length, values, start, shift);
		Array.Copy(head, 0, values, start + shift, head.Length);
	}

	/// <summary>
	/// Same steps and bounds as RotateObjects, for double arrays.
	/// </summary>
	public static void RotateDoubles(double[] values, int start, int length, int shift)
	{
		int i;
		if (length == 1)
		{
			double moved = values[start];
			if (shift == 1 || shift == -1)
			{
				values[start] = values[start + shift];
				values[start + shift] = moved;
				return;
			}
			if (shift < 0)
			{
				for (i = start; i > start + shift; i--)
				{
					values[i] = values[i - 1];
				}
				values[start + shift] = moved;
				return;
			}
			for (i = start; i < start + shift; i++)
			{
				values[i] = values[i + 1];
			}
			values[start + shift] = moved;
			return;
		}
		if (shift < 0)
		{
			start += shift;
			int oldShift = shift;
			shift = length;
			length = -oldShift;
		}
		if (shift == length)
		{
			for (i = start + length - 1; i >= start; i--)
			{
				double swap = values[i];
				values[i] = values[i + shift];
				values[i + shift] = swap;
			}
			return;
		}
		if (shift < length)
		{
			double[] tail = new double[shift];
			Array.Copy(values, start + length, tail, 0, tail.Length);
			Array.Copy(values, start, values, start + shift, length);
			Array.Copy(tail, 0, values, start, tail.Length);
			return;
		}
		double[] head = new double[length];
		Array.Copy(values, start, head, 0, head.Length);
		Array.Copy(values, start + length, values, start, shift);
		Array.Copy(head, 0, values, start + shift, head.Length);
	}

	/// <summary>
	/// Follows the same steps as BinarySearchIndexedRange, but reads keys through source.Increment
	/// and works out positions through source calls. GetTotal and GetMaximum supply the lower and
	/// upper clamps for hint. A miss returns minus one minus the insertion position, as with the
	/// indexed search.
	/// </summary>
	public static int BinarySearchRange(ICounterSet source, int key, int hint)
	{
		int min = source.GetTotal();
		// When GetCount is below 1, no key is read and the result encodes an insertion at min.
		if (source.GetCount() < 1)
		{
			return -min - 1;
		}
		int max = source.GetMaximum();
		if (hint < min)
		{
			hint = min;
		}
		else if (hint > max)
		{
			hint = max;
		}
		int value = source.Increment(hint);
		if (key == value)
		{
			return hint;
		}
		if (key < value)
		{
			if (hint == min)
			{
				return -min - 1;
			}
			// The window below hint runs from AddMaximums(hint, key - value), raised to at least
			// min, up to AddCounts(hint, -1). This mirrors hint + key - value and hint - 1 in the
			// indexed search.
			return BinarySearchBounded(source, key, Math.Max(min, source.AddMaximums(hint, key - value)), source.AddCounts(hint, -1));
		}
		if (hint == max)
		{
			// Key lies above the key at the last position: an insertion just past max is encoded.
			return -max - 2;
		}
		return BinarySearchBounded(source, key, source.AddCounts(hint, 1), Math.Min(max, source.AddMaximums(hint, key - value)));
	}

	/// <summary>
	/// Has the same decision tree as BinarySearchIndexedBounded. AddCounts(p, 1) and AddCounts(p,
	/// -1) stand where that method uses p + 1 and p - 1. AddMaximums(p, d) stands where it adds a
	/// key difference d to a position, and AddTotals(low, high) where it takes the midpoint.
	/// </summary>
	public static int BinarySearchBounded(ICounterSet source, int key, int low, int high)
	{
		int value = source.Increment(low);
		if (key == value)
		{
			return low;
		}
		if (key < value)
		{
			return -low - 1;
		}
		if (low == high)
		{
			return -source.AddCounts(high, 1) - 1;
		}
		high = Math.Min(high, source.AddMaximums(low, key - value));
		value = source.Increment(high);
		if (key == value)
		{
			return high;
		}
		if (key > value)
		{
			return -source.AddCounts(high, 1) - 1;
		}
		// Mirrors the indexed step that raises low to high minus the key gap and lowers high by
		// one.
		low = Math.Max(source.AddCounts(low, 1), source.AddMaximums(high, key - value));
		high = source.AddCounts(high, -1);
		if (high < low)
		{
			return -low - 1;
		}
		if (high == low)
		{
			value = source.Increment(high);
			if (key < value)
			{
				return -high - 1;
			}
			if (key == value)
			{
				return high;
			}
			return -source.AddCounts(high, 1) - 1;
		}
		int middle;
		while (true)
		{
			// The midpoint position comes from source.AddTotals rather than from integer
			// arithmetic.
			middle = source.AddTotals(low, high);
			value = source.Increment(middle);
			if (middle == low)
			{
				if (key == value)
				{
					return low;
				}
				if (key < value)
				{
					return -low - 1;
				}
				if (low < high)
				{
					value = source.Increment(high);
					if (key == value)
					{
						return high;
					}
					if (key < value)
					{
						return -high - 1;
					}
				}
				return -source.AddCounts(high, 1) - 1;
			}
			if (key < value)
			{
				high = source.AddCounts(middle, -1);
				if (high == low)
				{
					value = source.Increment(low);
					if (key == value)
					{
						return low;
					}
					if (key < value)
					{
						return -low - 1;
					}
					return -middle - 1;
				}
				// The low end is raised by the key gap, as in the indexed search.
				low = Math.Max(low, source.AddMaximums(middle, key - value));
			}
			else
			{
				if (key <= value)
				{
					break;
				}
				low = source.AddCounts(middle, 1);
				if (high == low)
				{
					value = source.Increment(low);
					if (key == value)
					{
						return low;
					}
					if (key > value)
					{
						return -source.AddCounts(high, 1) - 1;
					}
					return -low - 1;
				}
				// The high end is capped by the key gap, as in the indexed search.
				high = Math.Min(high, source.AddMaximums(middle, key - value));
			}
		}
		return middle;
	}

	/// <summary>
	/// Searches positions 0 to Count() - 1, reading each key with KeyAt. It returns the position of
	/// key, or minus one minus the insertion point: -1 for below all keys, -last - 2 for above all.
	/// The narrowing holds only for distinct ascending integer keys, where d steps forward raise
	/// the key by at least d. A key d away from KeyAt(hint) is then at most d positions from hint.
	/// Example: keys 100 to 105, key 105, hint 0 searches positions 1 to 5.
	/// </summary>
	public static int BinarySearchIndexedRange(IKeyedSource source, int key, int hint)
	{
		int last = source.Count() - 1;
		if (last < 0)
		{
			return -1;
		}
		if (hint < 0)
		{
			hint = 0;
		}
		else if (hint > last)
		{
			hint = last;
		}
		int value = source.KeyAt(hint);
		if (key == value)
		{
			return hint;
		}
		if (key < value)
		{
			if (hint == 0)
			{
				return -1;
			}
			// The key is value - key below KeyAt(hint), so it cannot sit more than that many
			// positions below hint.
			return BinarySearchIndexedBounded(source, key, Math.Max(0, hint + key - value), hint - 1);
		}
		if (hint == last)
		{
			return -last - 2;
		}
		// Symmetric bound above hint, capped at last.
		return BinarySearchIndexedBounded(source, key, hint + 1, Math.Min(last, hint + key - value));
	}

	/// <summary>
	/// Searches positions low to high, with an answer encoded as in BinarySearchIndexedRange. Each
	/// probe narrows the window by the key gap as well as by halving. Example: keys 10,20,30, key
	/// 25, low 1, high 2. Position 1 holds 20 and position 2 holds 30, low becomes 2 and high 1,
	/// and -3 is returned, meaning an insertion at 2.
	/// </summary>
	public static int BinarySearchIndexedBounded(IKeyedSource source, int key, int low, int high)
	{
		int value = source.KeyAt(low);
		if (key == value)
		{
			return low;
		}
		if (key < value)
		{
			return -low - 1;
		}
		// Key lies above the only candidate, so the insertion point is high + 1, encoded as -high
		// - 2.
		if (low == high)
		{
			return -high - 2;
		}
		// The key is key - value above KeyAt(low), so it lies at most that many positions past
		// low.
		high = Math.Min(high, low + key - value);
		value = source.KeyAt(high);
		if (key == value)
		{
			return high;
		}
		if (key > value)
		{
			return -high - 2;
		}
		// Key lies below KeyAt(high), so it must sit at least value - key positions under high and
		// above low.
		low = Math.Max(low + 1, high + key - value);
		high--;
		if (high < low)
		{
			return -low - 1;
		}
		if (high == low)
		{
			value = source.KeyAt(high);
			if (key < value)
			{
				return -high - 1;
			}
			if (key == value)
			{
				return high;
			}
			return -high - 2;
		}
		int middle;
		while (true)
		{
			// Because + binds tighter than >>, this is (low + high) >> 1.
			middle = low + high >> 1;
			value = source.KeyAt(middle);
			// middle equals low only when high is at most one above low, so both ends are checked
			// directly and the loop ends.
			if (middle == low)
			{
				if (key == value)
				{
					return low;
				}
				if (key < value)
				{
					return -low - 1;
				}
				if (low < high)
				{
					value = source.KeyAt(high);
					if (key == value)
					{
						return high;
					}
					if (key < value)
					{
						return -high - 1;
					}
				}
				return -high - 2;
			}
			if (key < value)
			{
				// Dropping high below middle and raising low by the key gap cannot push low past
				// high, because value - key is at least 1.
				high = middle - 1;
				if (high == low)
				{
					value = source.KeyAt(low);
					if (key == value)
					{
						return low;
					}
					if (key < value)
					{
						return -low - 1;
					}
					// Key lies between KeyAt(low) and KeyAt(middle), and middle is low + 1 here,
					// so the insertion point is middle.
					return -middle - 1;
				}
				low = Math.Max(low, middle + key - value);
			}
			else
			{
				// Key below value was handled above, so this test holds only on an exact match,
				// and middle is returned.
				if (key <= value)
				{
					break;
				}
				low = middle + 1;
				if (high == low)
				{
					value = source.KeyAt(low);
					if (key == value)
					{
						return low;
					}
					// Key lies past the last candidate, so the insertion point is high + 1.
					if (key > value)
					{
						return -high - 2;
					}
					return -low - 1;
				}
				// The new high is at least middle + 1, which equals low, so the window never turns
				// empty; a one-element window ends at the middle == low check.
				high = Math.Min(high, middle + key - value);
			}
		}
		return middle;
	}
}
