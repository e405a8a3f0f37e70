/*
 * Splits a ScaledContainer at a target height by moving leading children into a clone of the
 * container until the next one would reach the length. That child is split with a splitter from
 * PathFactory. The result is the filled clone followed by the remainder, or the source alone when
 * nothing moved.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathSplitter3 : PathBuilderBase
{
	public PathSplitter3(TextFrameSplitter parent) : base(parent) { }
	public override LayoutElement[] BuildPoints(float length, LayoutElement element) {
		List<LayoutElement> result = new List<LayoutElement>();
		ScaledContainer source = (ScaledContainer)element;
		bool isActiveHit = false;
		ScaledContainer reader = (ScaledContainer)source.CloneBlock();
		if (reader.Height < length)
		{
			while (source.Count > 0)
			{
				LayoutElement child = source.GetAt(0);
				PointF location = child.Location;
				reader.Add(child);
				if (reader.Height >= length)
				{
					// Undoes the add and restores the child's location saved before it.
					reader.RemoveAt(reader.Count - 1);
					child.SetLocation(location);
					float num = length - reader.Height;
					if (num <= 0)
					{
						break;
					}
					PathBuilderBase splitter = PathFactory.CreateSplitter(child);
					LayoutElement[] pathPoints = splitter.BuildPoints(num, child);
					// A single part means the child could not be split, so it stays in source.
					if (pathPoints.Length == 1)
					{
						break;
					}
					reader.Add(pathPoints[0]);
					source.RemoveAt(0);
					source.InsertAt(0, pathPoints[1]);
					isActiveHit = true;
					break;
				}
				source.RemoveAt(0);
				isActiveHit = true;
			}
		}
		if (isActiveHit)
		{
			result.Add((LayoutElement)reader);
		}
		result.Add((LayoutElement)source);
		return result.ToArray();
	}
}
