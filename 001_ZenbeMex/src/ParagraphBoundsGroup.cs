/*
 * A ShapeGroup2 of Paragraph2 children with an optional color. It reports the outline level of the
 * first child matching a cached predicate, the union of the paragraphs' bounds, and whether the
 * group has content. The two bounds forms differ only in the useWidth flag passed to the
 * per-paragraph callback. A visitor sees a paragraph start, then the base traversal, then a
 * paragraph end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal sealed partial class ParagraphBoundsGroup : ShapeGroup2
{
	private ColorValue2 color;

	public ParagraphBoundsGroup()
	{
	}

	public ParagraphBoundsGroup(params Paragraph2[] paragraphs)
	{
		AddRange(paragraphs);
	}

	public ColorValue2 GetColor()
	{
		return color;
	}

	public void SetColor(ColorValue2 value)
	{
		color = value;
	}

	public OutlineLevel GetOutlineLevel()
	{
		// Falls back to OutlineLevel.BodyText when no child matches. The predicate delegate is
		// created once and cached in a static field, so later calls reuse it.
		return ((Paragraph2)GetChildren().FirstOrDefault(StaticPredicateCache.OutlinePredicate ?? (StaticPredicateCache.OutlinePredicate = StaticPredicateCache.Instance.dxux)))?.acts() ?? OutlineLevel.BodyText;
	}

	public RectangleF GetBounds()
	{
		return CalculateBounds(true);
	}

	public RectangleF GetExtendedBounds()
	{
		return CalculateBounds(false);
	}

	[SpecialName]
	public override bool HasContent()
	{
		// Returns true when the base reports content or when there are no children; otherwise, it
		// is true only if every child satisfies ContentPredicate.
		if (!base.HasContent() && GetChildren().Any())
		{
			return GetChildren().All(StaticPredicateCache.ContentPredicate ?? (StaticPredicateCache.ContentPredicate = StaticPredicateCache.Instance.dxuy));
		}
		return true;
	}

	public override void Accept(NodeVisitor visitor)
	{
		visitor.VisitParagraph(this);
		base.Accept(visitor);
		visitor.EndParagraph(this);
	}

	public void Add(Paragraph2 paragraph)
	{
		AddChild(paragraph);
	}

	public void AddRange(System.Collections.Generic.IEnumerable<Paragraph2> paragraphs)
	{
		foreach (Paragraph2 item in paragraphs)
		{
			AddChild(item);
		}
	}

	public System.Collections.Generic.IEnumerable<Paragraph2> GetItems()
	{
		return GetChildren().OfType<Paragraph2>();
	}

	private RectangleF CalculateBounds(bool useWidth)
	{
		BoundsOffset boundsOffset = new BoundsOffset();
		boundsOffset.useWidth = useWidth;
		// Only Paragraph2 children contribute; OfType drops all other children from the union.
		return RectangleExtensions.UnionAll(GetChildren().OfType<Paragraph2>(), boundsOffset.dxva);
	}

	[Serializable]
	private sealed partial class StaticPredicateCache
	{
		public static readonly StaticPredicateCache Instance = new StaticPredicateCache();

		public static Func<LayoutElement2, bool> OutlinePredicate;

		public static Func<LayoutElement2, bool> ContentPredicate;

		public StaticPredicateCache()
		{
		}
	}

	private sealed partial class BoundsOffset
	{
		public bool useWidth;

		public BoundsOffset()
		{
		}
	}
}
