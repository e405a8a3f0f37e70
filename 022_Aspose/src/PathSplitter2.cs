using System.Collections.Generic;

/// <summary>
/// Splits a stack block into a part that fits under a height and the rest.
/// </summary>
internal sealed class PathSplitter2 : PathBuilderBase
{
	public PathSplitter2(TextFrameSplitter splitter) : base(splitter)
	{
	}

	/// <summary>Splits the given block into a first part whose height stays below the segment size
	/// and the remaining part.</summary>
	/// <param name="segmentSize">Height of the segment.</param>
	/// <param name="path">The block to split.</param>
	/// <returns>The split parts.</returns>
	public override LayoutElement[] BuildPoints(float segmentSize, LayoutElement path)
	{
		List<LayoutElement> list = new List<LayoutElement>();
		StackLayout source = (StackLayout)path;
		LayoutElement child;
		bool flag = false;
		// The clone serves as the empty first part; children are moved into it until the height
		// limit is reached.
		StackLayout segment = (StackLayout)((LayoutBlock)source).CloneBlock();
		if (((LayoutBlock)segment).GetHeight() < segmentSize)
		{
			while (((NodeCollectionBase)source).GetCount() > 0)
			{
				child = ((NodeCollectionBase)source).GetAt(0);
				System.Drawing.PointF location = child.GetLocation();
				((NodeCollectionBase)segment).Add(child);
				// A child that would reach the limit is taken back out and its location restored,
				// since adding it may have moved it; it stays at the head of the source.
				if (((LayoutBlock)segment).GetHeight() >= segmentSize)
				{
					((NodeCollectionBase)segment).RemoveAt(((NodeCollectionBase)segment).GetCount() - 1);
					child.SetLocation(location);
					break;
				}
				((NodeCollectionBase)source).RemoveAt(0);
				flag = true;
			}
		}
		// The first part is returned only when at least one child moved; the remainder is always
		// last.
		if (flag)
		{
			list.Add((LayoutElement)segment);
		}
		list.Add((LayoutElement)source);
		return list.ToArray();
	}
}
