/*
 * Splits a stacked layout group at maxHeight by moving children one by one from the front of the
 * group into a copy of it, until adding the next one would reach maxHeight. The result is the
 * filled copy followed by the remainder, or only the remainder when nothing moved.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathSplitter : ShapeGeneratorBase
{
	public PathSplitter(ContentSplitter splitter) : base(splitter)
	{
	}
	public override LayoutBox[] GenerateSegments(float maxHeight, LayoutBox box)
	{
		StackedLayoutGroup head;
		StackedLayoutGroup rest;
		List<LayoutBox> list = new List<LayoutBox>();
		rest = (StackedLayoutGroup)box;
		LayoutBox child;
		bool moved = false;
		head = (StackedLayoutGroup)rest.Copy();
		if (head.ComputeHeight() < maxHeight)
		{
			while (rest.qov() != 0)
			{
				child = rest.apdk(0);
				PointF location = child.GetLocation();
				head.AddChild(child);
				if (head.ComputeHeight() >= maxHeight)
				{
					head.RemoveAt(head.qov() - 1);
					child.SetLocation(location);
					break;
				}
				rest.RemoveAt(0);
				moved = true;
			}
		}
		if (moved)
		{
			list.Add(head);
		}
		list.Add(rest);
		return list.ToArray();
	}
}
