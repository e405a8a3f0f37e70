/*
 * Removes or whitens the background shapes of a scene tree that overlap a given rectangle.
 * RemoveBackground resets the shared instance fields (segment list, threshold, layer count, bounds
 * and colour range) and climbs to the root. CollectSegments then walks the whole tree and records
 * one Segment per shape that overlaps the rectangle, clipped to it. BuildLayers runs next, and
 * RemoveSegments goes through the list in order. For each segment that passes the depth/spread
 * test, it either detaches and disposes the shape or, when a colour range was given, repaints
 * matching fill colours white.
 */
using System;
using System.Collections.Generic;

internal sealed partial class BackgroundRemover
{
	/// <summary>
	/// Holds one recorded shape: its clipped bounds and area, its 1-based visit order, and the
	/// depth, spread and child/neighbour links that RemoveSegments reads.
	/// </summary>
	private sealed class Segment
	{
		private int order;

		private SelneNo.RectangleF bounds;

		private SceneNode shape;

		private float area;

		private float priority;

		private float spread;

		private int depth;

		private readonly List<Segment> children = new List<Segment>();

		private readonly List<Segment> neighbors = new List<Segment>();

		public int GetOrder()
		{
			return order;
		}

		public void SetOrder(int value)
		{
			order = value;
		}

		public SelneNo.RectangleF GetBounds()
		{
			return bounds;
		}

		public void SetBounds(SelneNo.RectangleF value)
		{
			bounds = value;
		}

		public SceneNode GetShape()
		{
			return shape;
		}

		public void SetShape(SceneNode value)
		{
			shape = value;
		}

		public float GetArea()
		{
			return area;
		}

		public void SetArea(float value)
		{
			area = value;
		}

		public float GetPriority()
		{
			return priority;
		}

		public void SetPriority(float value)
		{
			priority = value;
		}

		public float GetSpread()
		{
			return spread;
		}

		public void SetSpread(float value)
		{
			spread = value;
		}

		public List<Segment> GetChildren()
		{
			return children;
		}

		public List<Segment> GetNeighbors()
		{
			return neighbors;
		}

		public int GetDepth()
		{
			return depth;
		}

		public void SetDepth(int value)
		{
			depth = value;
		}

		public override string ToString()
		{
			string format = StringDecoder.DecodeString(312492029);
			object[] args = new object[5];
			args[0] = GetShape().GetType();
			args[1] = GetOrder();
			args[2] = GetBounds();
			args[3] = GetSpread();
			args[4] = GetDepth();
			return string.Format(format, args);
		}
	}

	/// <summary>
	/// Sorts null before any segment, then by ascending depth, with visit order breaking ties.
	/// </summary>
	private sealed class SegmentComparer : IComparer<Segment>
	{
		public int Compare(Segment g1, Segment g2)
		{
			if ((object)g1 == (object)g2)
			{
				return 0;
			}

			if (g2 == null)
			{
				return 1;
			}

			if (g1 == null)
			{
				return -1;
			}

			int num = g1.GetDepth();
			int num2 = num.CompareTo(g2.GetDepth());
			if (num2 != 0)
			{
				return num2;
			}

			num = g1.GetOrder();
			return num.CompareTo(g2.GetOrder());
		}
	}

	private int maxLayer;

	private SelneNo.RectangleF bounds;

	private SelneNo.Color rangeStart;

	private SelneNo.Color rangeEnd;

	private bool useColorRange;

	/// <summary>
	/// Rebuilt on every RemoveBackground call, in the pre-order sequence CollectSegments visits
	/// shapes.
	/// </summary>
	private List<Segment> list = new List<Segment>();

	private int threshold = 75;

	public BackgroundRemover()
	{
	}

	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (Segment segment in list)
		{
			stringBuilder.AppendLine(segment.ToString());
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Throws NullReferenceException when Bounds is null. Because every working field is reassigned
	/// here, results from a previous call do not leak into the next.
	/// </summary>
	internal void RemoveBackground(SceneNode node, SelneNo.RemoveBackgroundSettings settings)
	{
		if (settings.Bounds == null)
		{
			throw new System.NullReferenceException(StringDecoder.DecodeString(312491940));
		}

		node = FindRoot(node);
		// Detection level is clamped to 0..100 (default 25), and the threshold is its complement
		// with a floor of 10. For example, null gives 75, 95 gives 5 raised to 10, and -3 gives
		// 100.
		int num = System.Math.Max(0, System.Math.Min(settings.DetectionLevel ?? 25, 100));
		threshold = 100 - num;
		threshold = System.Math.Max(10, threshold);
		list = new List<Segment>();
		maxLayer = 0;
		bounds = settings.Bounds.Value;
		useColorRange = false;
		if (settings.Color1 != null)
		{
			useColorRange = true;
			rangeStart = settings.Color1.Value;
			if (settings.Color2 != null)
			{
				rangeEnd = settings.Color2.Value;
			}
			else
			{
				// With only one colour, the range collapses to a single exact RGB value.
				rangeEnd = rangeStart;
			}
		}
		CollectSegments(node, new TransformMatrix());
		BuildLayers();
		RemoveSegments();
	}

	/// <summary>
	/// Follows parent links until a node has no parent or is its own parent, so processing always
	/// starts from the top of the tree.
	/// </summary>
	private static SceneNode FindRoot(SceneNode node)
	{
		if (node.GetParent() == null || (object)node.GetParent() == (object)node)
		{
			return node;
		}

		return FindRoot(node.GetParent());
	}

	private void CollectSegments(SceneNode node, TransformMatrix parentTransform)
	{
		Segment segment;
		int i;
		// The transform is cloned so one child's render transform does not leak into its siblings.
		// Each node's own transform is prepended to the accumulated one.
		TransformMatrix transform = parentTransform.Clone();
		if (node is IClipState)
		{
			if ((node as IClipState).RenderTransform != null)
			{
				transform.Multiply((node as IClipState).RenderTransform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
			}
		}
		if (node is CompositeShape || node is TextShape2 || node is PaperSettings || node is PictureShape)
		{
			segment = new Segment();
			SelneNo.RectangleF segmentBounds;
			if (node is CompositeShape || node is PictureShape || node is TextShape2)
			{
				System.Drawing.PointF pt = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
				System.Drawing.PointF pt2 = new System.Drawing.PointF(float.MinValue, float.MinValue);
				// The corners start at the extreme float values so DoTransform can shrink them to
				// the shape's transformed extent. Width and height are floored at 1, so a
				// point-like shape becomes a 1×1 box.
				node.DoTransform(ref pt, ref pt2, transform);
				segment.SetBounds(new SelneNo.RectangleF(pt.X, pt.Y, System.Math.Max(1f, System.Math.Abs(pt2.X - pt.X)), System.Math.Max(1f, System.Math.Abs(pt2.Y - pt.Y))));
			}
			else if (node is PaperSettings)
			{
				segment.SetBounds(ImagingConverter.ToImagingRectangleF(new BoundsCalculator().MeasureBounds(node)));
			}
			segmentBounds = segment.GetBounds();
			// Only shapes overlapping the target rectangle are kept, and their area is measured
			// after clipping. Recursion into children still happens whether or not the node was
			// kept.
			if (segmentBounds.IntersectsWith(this.bounds))
			{
				segment.SetBounds(SelneNo.RectangleF.Intersect(this.bounds, segment.GetBounds()));
				// Order is 1-based: the first kept shape gets 1, the next 2, and so on.
				segment.SetOrder(list.Count + 1);
				segment.SetShape(node);
				segmentBounds = segment.GetBounds();
				segment.SetArea(segmentBounds.Width * segmentBounds.Height);
				list.Add(segment);
			}
		}
		CompositeNode composite = node as CompositeNode;
		if (composite == null)
		{
			return;
		}

		for (i = 0; i < composite.ChildCount(); i++)
		{
			CollectSegments(composite[i], transform);
		}
	}

	private void RemoveSegments()
	{
		// Tracks the depth of the last processed segment. A segment at that depth or shallower is
		// processed without the spread test.
		int num = 0;
		foreach (Segment segment in list)
		{
			// A deeper segment is processed only if its first child's spread exceeds the
			// threshold. For example, with threshold 75, a depth-1 segment is processed when that
			// spread is 76 but stops the loop at 75. The loop also stops at any segment whose
			// depth reaches maxLayer.
			if (segment.GetDepth() <= num || segment.GetChildren()[0].GetSpread() > threshold)
			{
				if (segment.GetDepth() >= maxLayer)
				{
					break;
				}

				if (!useColorRange)
				{
					// A shape whose parent is not a CompositeNode is neither removed nor disposed,
					// yet the loop still advances num.
					CompositeNode parent = segment.GetShape().GetParent() as CompositeNode;
					if (parent != null)
					{
						parent.RemoveChild(segment.GetShape());
						segment.GetShape().Dispose();
					}
				}
				else
				{
					RecolorByRemovingBackgroundColor(segment);
				}
				num = segment.GetDepth();
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Only composite shapes with a brush are touched. Every colour slot of the brush that falls in
	/// the range is replaced with ArgbColor.WhiteNoAlpha, and any other brush type throws.
	/// </summary>
	private void RecolorByRemovingBackgroundColor(Segment g)
	{
		CompositeShape shape = g.GetShape() as CompositeShape;
		if (shape == null)
		{
			return;
		}

		BrushDescriptor brush = shape.GetBrush();
		if (brush == null)
		{
			return;
		}

		switch (brush.GetBrushType())
		{
			case FillType.Solid:
				SolidFill solid = (SolidFill)(object)brush;
				if (IsInColorRange(solid.GetColor()))
				{
					solid.SetColor(ArgbColor.WhiteNoAlpha);
				}
				break;
			case FillType.Hatch:
				HatchPattern hatch = (HatchPattern)(object)brush;
				if (IsInColorRange(hatch.GetBackgroundColor()))
				{
					hatch.SetBackgroundColor(ArgbColor.WhiteNoAlpha);
				}
				if (IsInColorRange(hatch.GetForegroundColor()))
				{
					hatch.SetForegroundColor(ArgbColor.WhiteNoAlpha);
				}
				break;
			case FillType.Texture:
				// The colour map array is edited in place, so the brush sees the change without
				// being set again.
				ArgbColor[] colorMap = ((TextureBrushModel)(object)brush).GetColorMap();
				if (colorMap == null)
				{
					break;
				}

				for (int i = 0; i < colorMap.Length; i++)
				{
					if (IsInColorRange(colorMap[i]))
					{
						colorMap[i] = ArgbColor.WhiteNoAlpha;
					}
				}
				break;
			case FillType.LinearGradient:
				LinearGradientFill linear = (LinearGradientFill)(object)brush;
				if (IsInColorRange(linear.GetStartColor()))
				{
					linear.SetStartColor(ArgbColor.WhiteNoAlpha);
				}
				if (IsInColorRange(linear.GetEndColor()))
				{
					linear.SetEndColor(ArgbColor.WhiteNoAlpha);
				}
				if (linear.GetColorStops() == null)
				{
					break;
				}

				for (int j = 0; j < linear.GetColorStops().Length; j++)
				{
					if (IsInColorRange(linear.GetColorStops()[j].GetColor()))
					{
						linear.GetColorStops()[j].SetColor(ArgbColor.WhiteNoAlpha);
					}
				}
				break;
			case FillType.PathGradient:
				PathGradientBrushData pathGradient = (PathGradientBrushData)(object)brush;
				if (IsInColorRange(pathGradient.CenterColor))
				{
					pathGradient.CenterColor = ArgbColor.WhiteNoAlpha;
				}

				if (pathGradient.GetColorStops() != null)
				{
					for (int k = 0; k < pathGradient.GetColorStops().Length; k++)
					{
						if (IsInColorRange(pathGradient.GetColorStops()[k].GetColor()))
						{
							pathGradient.GetColorStops()[k].SetColor(ArgbColor.WhiteNoAlpha);
						}
					}
				}
				if (pathGradient.SurroundColors == null)
				{
					break;
				}

				for (int l = 0; l < pathGradient.SurroundColors.Length; l++)
				{
					if (IsInColorRange(pathGradient.SurroundColors[l]))
					{
						pathGradient.SurroundColors[l] = ArgbColor.WhiteNoAlpha;
					}
				}
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Tests R, G and B inclusively against the box spanned by the two range colours, ignoring
	/// alpha. For example, with (200,10,10) and (100,50,10), the colour (150,30,10) matches but
	/// (150,30,11) does not.
	/// </summary>
	private bool IsInColorRange(ArgbColor color)
	{
		if (color == null)
		{
			return false;
		}

		byte minR = System.Math.Min(rangeStart.R, rangeEnd.R);
		byte minG = System.Math.Min(rangeStart.G, rangeEnd.G);
		byte minB = System.Math.Min(rangeStart.B, rangeEnd.B);
		byte maxR = System.Math.Max(rangeStart.R, rangeEnd.R);
		byte maxG = System.Math.Max(rangeStart.G, rangeEnd.G);
		byte maxB = System.Math.Max(rangeStart.B, rangeEnd.B);
		if (color.GetRed() <= maxR && color.GetRed() >= minR && color.GetGreen() <= maxG && color.GetGreen() >= minG && color.GetBlue() <= maxB)
		{
			return color.GetBlue() >= minB;
		}

		return false;
	}
}
