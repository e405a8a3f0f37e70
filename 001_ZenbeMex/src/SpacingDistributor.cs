/*
 * Takes an amount of space away from the elements of one line: first from the leading pair when
 * the rule allows, then from levels 1 to 6 in order until the amount is used up. Distribute builds
 * a single-use instance around the line, and every capacity is read from the line record. Amounts
 * reach the elements as negative deltas split by integer division, so remainders are dropped.
 */
using System.Collections.Generic;

internal sealed class SpacingDistributor
{
	private readonly LineRecord line;

	private SpacingDistributor(LineRecord line)
	{
		this.line = line;
	}

	internal static void Distribute(LineRecord line, int amount)
	{
		new SpacingDistributor(line).Run(amount);
	}

	private void Run(int amount)
	{
		int remaining = amount;
		int levelSpace;
		bool hasLeadingSpace = line.HasLeadingSpace();
		bool fitsElsewhere = false;
		// The leading pair gives space only when the rest of the line cannot absorb the whole
		// amount, or when there is no leading space but a leading pair exists. Example: amount 10,
		// total 12 and leading 4 leave 8 elsewhere, so the leading pair gives 4 and 6 remain.
		if (hasLeadingSpace)
		{
			int otherSpace = line.GetTotalSpace() - line.GetLeadingSpace();
			fitsElsewhere = remaining <= otherSpace;
		}
		if ((hasLeadingSpace && !fitsElsewhere) || (!hasLeadingSpace && line.GetLeadingPair() != null))
		{
			int leadingShare = System.Math.Min(remaining, line.GetLeadingSpace());
			DistributeToItem(line.GetLeadingPair(), -leadingShare);
			remaining -= leadingShare;
		}
		// Levels without space are skipped, and the loop stops once nothing remains.
		for (int level = 1; level < 7; level++)
		{
			levelSpace = line.GetLevelSpace(level);
			if (levelSpace > 0)
			{
				int share = System.Math.Min(remaining, levelSpace);
				DistributeToLevel(level, share);
				remaining -= share;
			}
			if (remaining <= 0)
			{
				break;
			}
		}
	}

	private void DistributeToLevel(int level, int amount)
	{
		// A node with type code 10754 counts RepeatCount times and any other node once. The amount
		// is split evenly, so 7 over 3 gives 2 each, and the overflow from pairs with too little
		// room is spread in one more pass.
		IList<ReferencePair> pairs = line.GetPairsAtLevel(level);
		int count = 0;
		foreach (ReferencePair pair in pairs)
		{
			LayoutNode11 node = pair.GetSecond();
			if (node.TypeCode == 10754)
			{
				count += node.RepeatCount;
			}
			else
			{
				count++;
			}
		}
		int share = amount / count;
		int rest = DistributeToPairs(pairs, share);
		if (rest > 0)
		{
			rest = DistributeToPairs(pairs, rest / count);
		}
	}

	/// <summary>
	/// Each pair gives the share or, if it has less room, all of its room; the part it cannot take
	/// is added to the returned rest.
	/// </summary>
	private int DistributeToPairs(IEnumerable<ReferencePair> pairs, int share)
	{
		int rest = 0;
		foreach (ReferencePair pair in pairs)
		{
			int capacity = line.GetPairSpace(pair);
			if (share <= capacity)
			{
				DistributeToItem(pair, -share);
			}
			else
			{
				DistributeToItem(pair, -capacity);
				rest += share - capacity;
			}
		}
		return rest;
	}

	/// <summary>
	/// The pair's amount is split evenly across its elements with integer division, which truncates
	/// toward zero: -7 over 2 elements gives -3 each.
	/// </summary>
	internal void DistributeToItem(ReferencePair pair, int amount)
	{
		LayoutNode11[] elements = line.GetElements(pair);
		int share = amount / elements.Length;
		for (int i = 0; i < elements.Length; i++)
		{
			AdjustElement(elements[i], share);
		}
	}

	/// <summary>
	/// An ExtentItem is prepared before its extent changes, other IMeasurable nodes are changed
	/// directly, and any other node is left untouched.
	/// </summary>
	internal static void AdjustElement(LayoutNode11 node, int amount)
	{
		if (node is ExtentItem extentItem)
		{
			extentItem.Prepare();
			extentItem.SetExtent(extentItem.GetExtent() + amount);
		}
		else if (node is IMeasurable measurable)
		{
			measurable.SetExtent(measurable.GetExtent() + amount);
		}
	}
}
