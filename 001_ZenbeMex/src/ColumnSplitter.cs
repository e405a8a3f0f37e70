/*
 * Groups a sequence of frames into paragraph sections based on the distinct left edges of the
 * frames. ColumnLefts builds a sorted list of distinct left positions on first use and keeps it
 * until Reset sets it to null. IsTwoColumnLayout accepts the layout only when there are exactly
 * two such positions, the lefts all lie within 2.0 of each other, and neither the bottoms nor the
 * group-aware bottoms are all aligned. BuildSections starts a new section at each frame near the
 * largest left edge. If frames come before the first such frame, those frames form one section and
 * the rest go to the default builder after a Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ColumnSplitter : LayoutBase
{
	private ICollection<float> columnLefts;

	internal ColumnSplitter()
	{
		Reset();
	}

	public override void Reset()
	{
		base.Reset();
		columnLefts = null;
	}

	protected override IReadOnlyCollection<Paragraph4> BuildSections()
	{
		MaxHolder maxHolder = new MaxHolder();
		List<Paragraph4> list = new List<Paragraph4>();
		// MaxLeft is the largest distinct left edge, and num is the index of the first frame that
		// IsAtMaxLeft matches.
		maxHolder.MaxLeft = ColumnLefts().Max();
		int num = Frames().FindIndex(maxHolder.IsAtMaxLeft);
		// A zero index means the very first frame already sits at the largest left edge. For
		// example, lefts 300, 10, 300, 10 give the sections [300,10] and [300,10].
		if (num == 0)
		{
			Paragraph4 paragraph = new Paragraph4();
			foreach (FrameSet item in Frames())
			{
				// The item-count check stops a leading frame at the largest left edge from closing
				// an empty section.
				if (FloatComparer.IsWithin(item.Bounds().Left, maxHolder.MaxLeft, 2.0) && paragraph.Items().Count > 0)
				{
					list.Add(paragraph);
					paragraph = new Paragraph4();
				}
				paragraph.Add(item);
			}
			list.Add(paragraph);
		}
		else
		{
			IEnumerable<FrameSet> enumerable = Frames().Take(num);
			Paragraph4 paragraph2 = new Paragraph4();
			paragraph2.Add(enumerable);
			list.Add(paragraph2);
			// The remaining frames are copied with ToList before Reset, because Reset clears the
			// cached column lefts and base state before Frames is reassigned.
			List<FrameSet> collection = Frames().Skip(num).ToList();
			Reset();
			Frames(collection);
			IEnumerable<Paragraph4> collection2 = BuildDefaultSections();
			list.AddRange(collection2);
		}
		return list;
	}

	protected override bool IsTwoColumnLayout()
	{
		if (!base.IsTwoColumnLayout() || Frames()[0].IsGrouped() || Frames()[0].IsHidden())
		{
			return false;
		}
		if (ColumnLefts().Count == 2)
		{
			if (AllClose(Frames().Select((FrameSet d) => d.Bounds().Left)))
			{
				if (!AllClose(Frames().Select((FrameSet d) => d.Bounds().Bottom)))
				{
					return !AllClose(Frames().Select((FrameSet d) => d.IsGrouped() ? d.GroupBounds().Bottom : d.Bounds().Bottom));
				}
				return false;
			}
			return false;
		}
		return false;
	}

	private static ICollection<float> CollectDistinct(IEnumerable<float> d)
	{
		ValueBox valueBox = new ValueBox();
		List<float> list = d.ToList();
		if (list.Count == 0)
		{
			return list;
		}
		list.Sort();
		List<float> list2 = new List<float>();
		int num = 0;
		// Each kept value becomes the reference in valueBox. FindIndex resumes at num and returns
		// -1 when no later value passes IsBeyond, which ends the loop.
		while (num >= 0)
		{
			valueBox.Value = list[num];
			list2.Add(valueBox.Value);
			num = list.FindIndex(num, valueBox.IsBeyond);
		}
		return list2;
	}

	private static bool AllClose(IEnumerable<float> d)
	{
		List<float> list = d.ToList();
		if (list.Count < 2)
		{
			return true;
		}
		list.Sort();
		// Once the list is sorted, comparing only the smallest and largest values is enough to
		// decide whether all values lie within 2.0. A list with fewer than two values counts as
		// aligned.
		return FloatComparer.IsWithin(list[0], list[list.Count - 1], 2.0);
	}

	private ICollection<float> ColumnLefts()
	{
		// The ??= pattern computes the distinct lefts once and reuses them until Reset clears the
		// field.
		return columnLefts ?? (columnLefts = CollectDistinct(Frames().Select((FrameSet d) => d.Bounds().Left)));
	}

	private sealed partial class ValueBox
	{
		public float Value;
	}

	private sealed partial class MaxHolder
	{
		public float MaxLeft;
	}
}
