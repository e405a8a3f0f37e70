/*
 * Builds a paragraph-like layout group by sorting its children into four lists: run sequences,
 * inline images, floating images and markers. Runs and inline images are also children of the base
 * group, while floating images and markers live only in their own lists and get this group as
 * their container. So the Add and Remove methods update both places, and Accept and ToString visit
 * the extra lists on their own. Filters and selectors are kept in static DelegateCache fields,
 * each filled on first use. Bound queries combine child rectangles or walk the markers from one
 * edge, with the direction set by right-to-left layout.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

// Represents a group of runs together with its inline images, floating images and markers.
internal sealed partial class Paragraph2 : ShapeGroup2, IFormattable
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Paragraph2" /> class with the specified children collection.
	/// </summary>
	public Paragraph2(IEnumerable<LayoutElement2> children = null)
		: base(children)
	{
		// The same child sequence is split twice below, by two different predicates, into the
		// floating and inline lists.
		IEnumerable<FloatingImage> images = this.GetChildren().OfType<FloatingImage>();

		this.mFloatingImages = images
		.Where(DelegateCache.FloatingImageFilter ?? (DelegateCache.FloatingImageFilter = DelegateCache.Instance.FilterPrimary)).ToList();

		this.mInlineImages = images
		.Where(DelegateCache.InlineImageFilter ?? (DelegateCache.InlineImageFilter = DelegateCache.Instance.FilterSecondary)).ToList();

		this.mRuns = this.GetChildren().OfType<RunSequence>().ToList();

		this.mMarkers = this.GetChildren().OfType<ShapeClipNode>().ToList();

		// The outline level is set explicitly, so every new group starts at BodyText.
		this.SetOutlineLevel(OutlineLevel.BodyText);
	}

	/// <summary>
	/// The ratio above which the group counts as narrow.
	/// </summary>
	private static readonly float NarrowRatio = 11f;

	/// <summary>
	/// Gets the outline level. The default value is <see cref="F:ZenbeMex.OutlineLevel.BodyText" />.
	/// </summary>
	public OutlineLevel GetOutlineLevel()
	{
		return this.mOutlineLevel;
	}

	/// <summary>
	/// Sets the outline level.
	/// </summary>
	public void SetOutlineLevel(OutlineLevel outlineLevel)
	{
		this.mOutlineLevel = outlineLevel;
	}

	/// <summary>
	/// Gets the run sequences.
	/// </summary>
	public List<RunSequence> GetRunSequences()
	{
		return this.mRuns;
	}

	/// <summary>
	/// Gets the inline images.
	/// </summary>
	public IReadOnlyCollection<FloatingImage> GetInlineImages()
	{
		return this.mInlineImages;
	}

	/// <summary>
	/// Gets the floating images.
	/// </summary>
	public List<FloatingImage> GetFloatingImages()
	{
		return this.mFloatingImages;
	}

	/// <summary>
	/// Determines whether the first child is a column group.
	/// </summary>
	public bool StartsWithSection()
	{
		return this.GetChildren().FirstOrDefault() is ColumnGroup;
	}

	/// <summary>
	/// Returns the first column group, or null when the group does not start with one.
	/// You can call StartsWithSection method to check for its presence.
	/// </summary>
	public ColumnGroup FirstSection()
	{
		if (!this.StartsWithSection())
		{
			return null;
		}

		// Indexing is safe here because StartsWithSection has just checked that the first child
		// exists and is a ColumnGroup.
		return (ColumnGroup)this.GetChildren()[0];
	}

	public RectangleF ComputeLeftBounds()
	{
		// Unions the rectangles that the selector picks from each child passing the filter; the
		// right-hand version differs only in its filter and selector.
		return RectangleExtensions.UnionAll(this.GetChildren()
			.Where(DelegateCache.LeftBoundsFilter ?? (DelegateCache.LeftBoundsFilter = DelegateCache.Instance.FilterPrimary)),
			DelegateCache.ValidRectSelector ?? (DelegateCache.ValidRectSelector = DelegateCache.Instance.SelectPrimary));
	}

	public RectangleF ComputeRightBounds()
	{
		return RectangleExtensions.UnionAll(this.GetChildren()
			.Where(DelegateCache.RightBoundsFilter ?? (DelegateCache.RightBoundsFilter = DelegateCache.Instance.FilterSecondary)),
			DelegateCache.RightBoundsSelector ?? (DelegateCache.RightBoundsSelector = DelegateCache.Instance.SelectSecondary));
	}

	public RectangleF LeftFloatBounds()
	{
		// The four float and text bound methods share ComputeMarkerBounds and differ only in the
		// side they start from and the rectangle they select.
		return this.ComputeMarkerBounds(true, DelegateCache.LeftFloatSelector ?? (DelegateCache.LeftFloatSelector = DelegateCache.Instance.SelectLeftFloat));
	}

	public RectangleF RightFloatBounds()
	{
		return this.ComputeMarkerBounds(false, DelegateCache.RightFloatSelector ?? (DelegateCache.RightFloatSelector = DelegateCache.Instance.SelectRightFloat));
	}

	public RectangleF LeftTextBounds()
	{
		return this.ComputeMarkerBounds(true, DelegateCache.LeftTextSelector ?? (DelegateCache.LeftTextSelector = DelegateCache.Instance.SelectLeftText));
	}

	public RectangleF RightTextBounds()
	{
		return this.ComputeMarkerBounds(false, DelegateCache.RightTextSelector ?? (DelegateCache.RightTextSelector = DelegateCache.Instance.SelectRightText));
	}

	/// <summary>
	/// Determines whether the group and all its runs, markers and images have content.
	/// </summary>
	public override bool HasContent()
	{
		if (base.HasContent())
		{
			// Each list is checked only when it is non-null and non-empty, and then every item
			// must pass its predicate; a missing or empty list does not block a true result.
			if (this.GetRunSequences() == null || !CollectionHelpers.HasItems(this.GetRunSequences())
				|| this.GetRunSequences().All(DelegateCache.RunContentFilter ?? (DelegateCache.RunContentFilter = DelegateCache.Instance.FilterPrimary)))
			{
				if (this.mMarkers == null || !CollectionHelpers.HasItems(this.mMarkers)
					|| this.mMarkers.All(DelegateCache.MarkerContentFilter ?? (DelegateCache.MarkerContentFilter = DelegateCache.Instance.FilterPrimary)))
				{
					if (this.GetFloatingImages() == null || !CollectionHelpers.HasItems(this.GetFloatingImages())
						|| this.GetFloatingImages().All(DelegateCache.FloatingContentFilter ?? (DelegateCache.FloatingContentFilter = DelegateCache.Instance.SelectPrimary)))
					{
						if (this.mInlineImages != null && CollectionHelpers.HasItems(this.mInlineImages))
							return this.mInlineImages.All(DelegateCache.InlineContentFilter ?? (DelegateCache.InlineContentFilter = DelegateCache.Instance.SelectSecondary));
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the first run of the first matching run sequence.
	/// </summary>
	public RunFormatting FirstLine()
	{
		RunSequence runSequence = this.mRuns.FirstOrDefault(DelegateCache.FirstRunFilter ?? (DelegateCache.FirstRunFilter = DelegateCache.Instance.FilterSecondary));
		if (runSequence == null)
		{
			return null;
		}

		// Returns the first run of the first sequence matching FirstRunFilter, or null when no
		// sequence matches.
		return runSequence.GetRuns()[0];
	}

	public float GetFirstLineSpacing()
	{
		// A missing first text line gives 0, and IsNarrow reads 0 as "not narrow".
		return this.FirstTextLine()?.GetSpaceWidth() ?? 0f;
	}

	public override void Accept(NodeVisitor visitor)
	{
		visitor.VisitRow(this);
		// Floating images and markers are not base children, so base.Accept does not reach them;
		// they are visited here, after the children and before EndRow.
		base.Accept(visitor);
		foreach (FloatingImage image in this.GetFloatingImages())
		{
			image.Accept(visitor);
		}
		foreach (ShapeClipNode marker in this.mMarkers)
		{
			marker.Accept(visitor);
		}
		visitor.EndRow(this);
	}

	public void AddRun(RunSequence run)
	{
		// The run is stored both as a child and in the run list so the two stay in step; RemoveRun
		// undoes both.
		this.AddChild(run);
		this.GetRunSequences().Add(run);
	}

	public void AddSection(ColumnGroup section)
	{
		this.AddChild(section);
	}

	public void AddMarker(ShapeClipNode marker)
	{
		// Markers are not added as children, only recorded and pointed at this container.
		this.mMarkers.Add(marker);
		marker.Container(this);
	}

	public void AddShape(FloatingImage image)
	{
		// Inline images become children and go in the inline list; any other image only joins the
		// floating list with this group as its container.
		if (image.IsInline())
		{
			this.AddInlineImage(image);
			return;
		}
		this.AddFloatingImage(image);
	}

	public void AddRuns(IEnumerable<RunSequence> runs)
	{
		foreach (RunSequence run in runs)
		{
			this.AddRun(run);
		}
	}

	/// <summary>
	/// This overload takes images despite its name, and routes each one through AddShape.
	/// </summary>
	public void AddRuns(IEnumerable<FloatingImage> images)
	{
		foreach (FloatingImage image in images)
		{
			this.AddShape(image);
		}
	}

	public void RemoveShape(FloatingImage image)
	{
		if (image.IsInline())
		{
			base.Remove2(image);
			this.mInlineImages.Remove(image);
			return;
		}
		// Floating images were never added as children, so removing one only clears its container
		// and drops it from the list.
		image.Container(null);
		this.GetFloatingImages().Remove(image);
	}

	public void RemoveRun(RunSequence run)
	{
		base.Remove2(run);
		this.GetRunSequences().Remove(run);
	}

	public void RemoveMarker(ShapeClipNode marker)
	{
		base.Remove2(marker);
		this.mMarkers.Remove(marker);
	}

	public void RemoveSection(ColumnGroup section)
	{
		base.Remove2(section);
	}

	/// <summary>
	/// Appends the runs, images and markers of another group to this one.
	/// </summary>
	public void AppendParagraph(Paragraph2 other)
	{
		// Only runs and images are taken from the other group's children, and an image still goes
		// to the inline or floating list according to IsInline. Nothing is removed from the other
		// group.
		foreach (LayoutElement2 item in other.GetChildren())
		{
			RunSequence run = item as RunSequence;
			if (run != null)
			{
				this.AddRun(run);
				continue;
			}
			FloatingImage image = item as FloatingImage;
			if (image != null)
			{
				this.AddShape(image);
			}
		}
		foreach (FloatingImage floating in other.GetFloatingImages())
		{
			this.AddFloatingImage(floating);
		}
		// AddMarker points each marker at this group, so the marker no longer reports the other
		// group as its container.
		foreach (ShapeClipNode marker in other.mMarkers)
		{
			this.AddMarker(marker);
		}
	}

	/// <summary>
	/// Forms the string representation of this object.
	/// </summary>
	public string ToString(string format, IFormatProvider formatProvider)
	{
		// A null format is treated as empty, and the comparison ignores case because the format is
		// upper-cased first.
		string text = (format ?? string.Empty).ToUpperInvariant();
		StringBuilder stringBuilder = new StringBuilder();
		if (text == StringTable2.Lookup(-2076887250))
		{
			// A matching format prints only the children; any other format prints the base text
			// and then the floating images.
			foreach (LayoutElement2 item in this.GetChildren())
			{
				stringBuilder.Append(item);
			}
			return stringBuilder.ToString();
		}
		stringBuilder.Append(base.ToString());
		foreach (FloatingImage image in this.GetFloatingImages())
		{
			stringBuilder.Append(image);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Determines whether the group is narrow compared to its first line spacing.
	/// </summary>
	public bool IsNarrow()
	{
		float spacing = this.GetFirstLineSpacing();
		// Example: content width 300, bounds width 80, spacing 20 gives (300 - 80) / 20 = 11,
		// which is not above 11, so the result is false; spacing 10 gives 22, so it is true. A
		// zero spacing returns false before dividing.
		return spacing != 0f && (this.ContentBounds().Width - this.Bounds().Width) / spacing > Paragraph2.NarrowRatio;
	}

	/// <summary>
	/// Moves the children of the leading column group into this group.
	/// </summary>
	public void MergeSections()
	{
		if (this.StartsWithSection())
		{
			ColumnGroup section = this.FirstSection();
			// The section is removed before the lists are built, so its own entry is not copied
			// back in among this group's children.
			this.RemoveSection(section);
			// The section's children come first, followed by this group's remaining children,
			// which keeps the section content at the front.
			List<LayoutElement2> list = new List<LayoutElement2>(section.GetChildren().Count + this.GetChildren().Count);
			list.AddRange(section.GetChildren());
			list.AddRange(this.GetChildren());
			this.Clear2();
			// The run and inline lists are emptied because AddRun and AddShape below add to them
			// again; without this every item would appear twice. Floating images and markers are
			// left as they are.
			this.GetRunSequences().Clear();
			this.mInlineImages.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				LayoutElement2 item = list[i];
				RunSequence run = item as RunSequence;
				if (run != null)
				{
					this.AddRun(run);
					continue;
				}
				FloatingImage image = item as FloatingImage;
				if (image != null)
				{
					this.AddShape(image);
					continue;
				}
				// Children that are neither runs nor images, such as nested groups, are added back
				// as plain children.
				this.AddChild(item);
			}
		}
	}

	private RectangleF ComputeMarkerBounds(bool fromLeft, Func<LayoutElement2, RectangleF> selector)
	{
		if (this.mMarkers == null || this.mMarkers.Count == 0)
		{
			return RectangleF.Empty;
		}

		RectangleF reference = selector(this);
		RectangleF result = RectangleF.Empty;
		// The walk runs from the first marker when the requested side matches the reading
		// direction: left in left-to-right or right in right-to-left. Otherwise it runs from the
		// last marker.
		bool forward = fromLeft ^ this.IsRightToLeft();
		int start = forward ? 0 : this.mMarkers.Count - 1;
		int end = forward ? this.mMarkers.Count : -1;
		int step = forward ? 1 : -1;
		float edge = forward ? reference.Left : reference.Right;
		// Forward walks go on while a marker's left edge is at or before the reference left edge.
		// Backward walks go on while it is at or after the reference right edge. For example, with
		// a reference left of 50 and marker lefts 10, 40 and 60, the walk takes 10 and 40 and
		// stops at 60.
		for (int i = start; i != end && step * (selector(this.mMarkers[i]).Left - edge) <= 0f; i += step)
		{
			FloatingImage owner = this.mMarkers[i].Owner();
			// Only markers whose owner is anchored add to the result, widened on the left by the
			// owner's horizontal offset and on the right by its vertical offset.
			if (owner.GetPositionMode() == ItemState2.Anchored)
			{
				RectangleF bounds = selector(this.mMarkers[i]);
				RectangleF expanded = RectangleF.FromLTRB(bounds.Left - owner.GetHorizontalOffset(), bounds.Top, bounds.Right + owner.GetVerticalOffset(), bounds.Bottom);
				result = RectangleExtensions.Union(result, expanded);
			}
		}
		return result;
	}

	private void AddInlineImage(FloatingImage image)
	{
		this.mInlineImages.Add(image);
		this.AddChild(image);
	}

	private void AddFloatingImage(FloatingImage image)
	{
		image.Container(this);
		this.GetFloatingImages().Add(image);
	}

	/// <summary>
	/// The inline images.
	/// </summary>
	private readonly List<FloatingImage> mInlineImages;

	/// <summary>
	/// The markers.
	/// </summary>
	private readonly List<ShapeClipNode> mMarkers;

	/// <summary>
	/// Holds the outline level of this group. The default is <see cref="F:ZenbeMex.OutlineLevel.BodyText" />.
	/// </summary>
	private OutlineLevel mOutlineLevel;

	/// <summary>
	/// The run sequences.
	/// </summary>
	private readonly List<RunSequence> mRuns;

	/// <summary>
	/// The floating images.
	/// </summary>
	private readonly List<FloatingImage> mFloatingImages;

	private sealed partial class DelegateCache
	{
		public static Func<FloatingImage, bool> FloatingImageFilter;
		public static Func<FloatingImage, bool> InlineImageFilter;
		public static Func<LayoutElement2, bool> LeftBoundsFilter;
		public static Func<LayoutElement2, RectangleF> ValidRectSelector;
		public static Func<LayoutElement2, bool> RightBoundsFilter;
		public static Func<LayoutElement2, RectangleF> RightBoundsSelector;
		public static Func<LayoutElement2, RectangleF> LeftFloatSelector;
		public static Func<LayoutElement2, RectangleF> RightFloatSelector;
		public static Func<LayoutElement2, RectangleF> LeftTextSelector;
		public static Func<LayoutElement2, RectangleF> RightTextSelector;
		public static Func<RunSequence, bool> RunContentFilter;
		public static Func<ShapeClipNode, bool> MarkerContentFilter;
		public static Func<FloatingImage, bool> FloatingContentFilter;
		public static Func<FloatingImage, bool> InlineContentFilter;
		public static Func<RunSequence, bool> FirstRunFilter;
		public static Func<RunSequence, bool> SecondRunFilter;
		/// <summary>
		/// Shared instance whose members back the cached delegates; each static field above is
		/// assigned from it once, through the null-coalescing pattern at its call site.
		/// </summary>
		public static readonly DelegateCache Instance = new DelegateCache();
	}
}
