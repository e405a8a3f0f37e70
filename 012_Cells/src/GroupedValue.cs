/*
 * Tree node holding a level, a label, a weight, and range and summary statistics, linked upward
 * through Parent and downward through Children. Weight and GetLeaves both walk Children
 * recursively, so a node with no children acts as a leaf and an inner node is described by its
 * descendants. Children must not form a cycle, because neither walk keeps track of visited nodes.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class GroupedValue
{
	private int level;

	private string label;

	private double weight;

	private double start;

	private double end;

	private double low;

	private double high;

	private double mean;

	private double variance;

	private double deviation;

	[Tracked]
	internal GroupedValue Parent;

	[Tracked]
	internal ValueHolderBase Owner;

	/// <summary>
	/// Untyped list whose items Weight and CollectLeaves cast to GroupedValue; null and empty both
	/// mean the node is a leaf.
	/// </summary>
	internal ArrayList Children;

	internal int Order;

	internal int Level()
	{
		return level;
	}

	internal void Level(int value)
	{
		level = value;
	}

	internal string Label()
	{
		return label;
	}

	internal void Label(string value)
	{
		label = value;
	}

	/// <summary>
	/// An inner node's own stored weight is ignored: children weighing 2 and 3 give 5, and nested
	/// children are summed the same way down to the leaves.
	/// </summary>
	internal double Weight()
	{
		if (Children == null || Children.Count == 0)
		{
			return weight;
		}
		double num = 0.0;
		foreach (GroupedValue item in Children)
		{
			num += item.Weight();
		}
		return num;
	}

	internal void Weight(double value)
	{
		weight = value;
	}

	internal double Start()
	{
		return start;
	}

	internal void Start(double value)
	{
		start = value;
	}

	internal double End()
	{
		return end;
	}

	internal void End(double value)
	{
		end = value;
	}

	internal double Low()
	{
		return low;
	}

	internal void Low(double value)
	{
		low = value;
	}

	internal double High()
	{
		return high;
	}

	internal void High(double value)
	{
		high = value;
	}

	internal double Mean()
	{
		return mean;
	}

	internal void Mean(double value)
	{
		mean = value;
	}

	internal double Variance()
	{
		return variance;
	}

	internal void Variance(double value)
	{
		variance = value;
	}

	internal double Deviation()
	{
		return deviation;
	}

	internal void Deviation(double value)
	{
		deviation = value;
	}

	internal List<GroupedValue> GetLeaves()
	{
		List<GroupedValue> list = new List<GroupedValue>();
		CollectLeaves(list, this);
		return list;
	}

	/// <summary>
	/// Depth-first in Children order, so leaves come out left to right; called on a leaf, it yields
	/// a list holding only that leaf.
	/// </summary>
	private void CollectLeaves(List<GroupedValue> leaves, GroupedValue node)
	{
		if (node.Children == null || node.Children.Count == 0)
		{
			leaves.Add(node);
			return;
		}
		foreach (GroupedValue item in node.Children)
		{
			CollectLeaves(leaves, item);
		}
	}
}
