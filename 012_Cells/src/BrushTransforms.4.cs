/*
 * Computes enlarged rectangles for a shape so that its outline, arrow heads, callout tail and
 * rotation fit inside, and builds GDI+ brushes from fill settings. The sizing methods read the
 * shape's left, top, width, height and bounds, its adjustment list avsr and outline values such as
 * bckf(). MeasureLabelBounds and ComputeExpandedBounds call GetBorderWidths once per arrow head,
 * and it writes per-head extents back through ref parameters. The rotation-based methods compute
 * an axis-aligned extent from sine and cosine terms, or rotate a callout path with a Matrix. The
 * brush factories follow one order: an xgr() fill gives a transparent SolidBrush, then either
 * xgt().ahck or a solid color is used, then TransformBrush is applied when xgn is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
internal partial struct BrushTransforms
{
	/// <summary>
	/// Every rectangle starts at the shape's left and top. Only the size depends on the arrow head
	/// type and the outline's bckf(). No branch assigns anything when bckf() is above 1, so the
	/// result is then the default all-zero rectangle.
	/// </summary>
	internal static RectangleF ComputeLabelRectangle(Shape2 shape)
	{
		RectangleF result = default(RectangleF);
		bool hasStartArrow = false;
		bool hasEndArrow = false;
		ArrowHeadType arrowType = ArrowHeadType.bbsg;
		// The end head is checked second, so its type wins when both heads are set. The two flags
		// record which heads exist, so the single-head and double-head size rules can be chosen
		// later.
		if(shape.GetOutline().bckg() != ArrowHeadType.bbsg)
		{
			arrowType = shape.GetOutline().bckg();
			hasStartArrow = true;
		}
		if(shape.GetOutline().bckj() != ArrowHeadType.bbsg)
		{
			arrowType = shape.GetOutline().bckj();
			hasEndArrow = true;
		}
		switch(arrowType)
		{
			// There are three size cases. A degenerate horizontal shape (height at most bckf) gets
			// a fixed height of 9×bckf. A degenerate vertical shape gets a fixed width of the same
			// size. Otherwise the shorter side grows by 4×bckf for each head. For example, bckf 1
			// with a 100×20 shape and both heads gives 100×28.
			case ArrowHeadType.bbsh:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 9f * shape.GetOutline().bckf();
						result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() / 2f + 1f,extent);
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 9f * shape.GetOutline().bckf();
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height);
						}
						else
						{
							// A square shape falls through to the final else and keeps its bounds
							// unchanged.
							if(shape.GetWidth() > shape.GetHeight())
							{
								if(hasStartArrow && hasEndArrow)
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height + 2f * (4f * shape.GetOutline().bckf()));
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height + 4f * shape.GetOutline().bckf());
								}
							}
							else
							{
								if(shape.GetWidth() < shape.GetHeight())
								{
									if(hasStartArrow && hasEndArrow)
									{
										result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (4f * shape.GetOutline().bckf()),shape.GetBounds().Height);
									}
									else
									{
										result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 4f * shape.GetOutline().bckf(),shape.GetBounds().Height);
									}
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height);
								}
							}
						}
					}
				}
				break;
			// This case matches bbsh, except that the non-degenerate branches always reserve room
			// for two heads, 8×bckf, whether one or both heads are present.
			case ArrowHeadType.bbsi:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 9f * shape.GetOutline().bckf();
						result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() / 2f + 1f,extent);
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 9f * shape.GetOutline().bckf();
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height);
						}
						else
						{
							if(shape.GetWidth() > shape.GetHeight())
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height + 2f * (4f * shape.GetOutline().bckf()));
							}
							else
							{
								if(shape.GetWidth() < shape.GetHeight())
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (4f * shape.GetOutline().bckf()),shape.GetBounds().Height);
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height);
								}
							}
						}
					}
				}
				break;
			// Degenerate shapes get a fixed cross size of 12×bckf, and their length grows by
			// 5×bckf per head. For example, bckf 0.5 with a 100×0.5 shape and one head gives
			// 102.5×6. Non-degenerate shapes grow on both axes by 8×bckf, whatever their
			// orientation.
			case ArrowHeadType.bbsj:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 12f * shape.GetOutline().bckf();
						if(hasStartArrow && hasEndArrow)
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() * 5f * 2f,extent);
						}
						else
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() * 5f,extent);
						}
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 12f * shape.GetOutline().bckf();
							if(hasStartArrow && hasEndArrow)
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height + 5f * shape.GetOutline().bckf() * 2f);
							}
							else
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height + 5f * shape.GetOutline().bckf());
							}
						}
						else
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (4f * shape.GetOutline().bckf()),shape.GetBounds().Height + 2f * (4f * shape.GetOutline().bckf()));
						}
					}
				}
				break;
			// This case matches bbsj, except that in the non-degenerate case each axis grows by
			// 10×bckf instead of 8×bckf.
			case ArrowHeadType.bbsk:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 12f * shape.GetOutline().bckf();
						if(hasStartArrow && hasEndArrow)
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() * 5f * 2f,extent);
						}
						else
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() * 5f,extent);
						}
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 12f * shape.GetOutline().bckf();
							if(hasStartArrow && hasEndArrow)
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height + 5f * shape.GetOutline().bckf() * 2f);
							}
							else
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height + 5f * shape.GetOutline().bckf());
							}
						}
						else
						{
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (5f * shape.GetOutline().bckf()),shape.GetBounds().Height + 2f * (5f * shape.GetOutline().bckf()));
						}
					}
				}
				break;
			// The degenerate cases use a 12×bckf cross size and add bckf/2+1 along the length. A
			// wide shape gets a fixed 10 added to its width and 2+8×bckf added to its height. A
			// tall shape only widens.
			case ArrowHeadType.bbsl:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 12f * shape.GetOutline().bckf();
						result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() / 2f + 1f,extent);
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 12f * shape.GetOutline().bckf();
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height + shape.GetOutline().bckf() / 2f + 1f);
						}
						else
						{
							if(shape.GetWidth() > shape.GetHeight())
							{
								result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 10,shape.GetBounds().Height + 2f + 2f * (4f * shape.GetOutline().bckf()));
							}
							else
							{
								if(shape.GetWidth() < shape.GetHeight())
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (4f * shape.GetOutline().bckf()),shape.GetBounds().Height);
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height);
								}
							}
						}
					}
				}
				break;
			// This case also handles bbsg, which means no heads are set. It follows the bbsh
			// rules, but the degenerate cross size is only 2×bckf.
			default:
				if(shape.GetOutline().bckf() <= 1f)
				{
					if(shape.GetBounds().Height <= shape.GetOutline().bckf())
					{
						float extent = 2f * shape.GetOutline().bckf();
						result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + shape.GetOutline().bckf() / 2f + 1f,extent);
					}
					else
					{
						if(shape.GetBounds().Width <= shape.GetOutline().bckf())
						{
							float extent = 2f * shape.GetOutline().bckf();
							result = new RectangleF(shape.GetLeft(),shape.GetTop(),extent,shape.GetBounds().Height);
						}
						else
						{
							if(shape.GetWidth() > shape.GetHeight())
							{
								if(hasStartArrow && hasEndArrow)
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height + 2f * (4f * shape.GetOutline().bckf()));
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height + 4f * shape.GetOutline().bckf());
								}
							}
							else
							{
								if(shape.GetWidth() < shape.GetHeight())
								{
									if(hasStartArrow && hasEndArrow)
									{
										result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 2f * (4f * shape.GetOutline().bckf()),shape.GetBounds().Height);
									}
									else
									{
										result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + 4f * shape.GetOutline().bckf(),shape.GetBounds().Height);
									}
								}
								else
								{
									result = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width,shape.GetBounds().Height);
								}
							}
						}
					}
				}
				break;
		}
		return result;
	}
	/// <summary>
	/// Returns the shape's bounds grown to cover the outline, the head extents from GetBorderWidths
	/// and a tail offset that reaches past the shape's middle. Growth is always added to width and
	/// height, never subtracted from left or top.
	/// </summary>
	internal static RectangleF MeasureLabelBounds(Shape2 shape)
	{
		float offset = 0;
		float startExtent = 0;
		float sizeExtent = 0;
		float extraWidth = 0;
		float extraHeight = 0;
		float endExtent = 0;
		float lineWidth = 0;
		if(shape.GetAdjustments() != null)
		{
			// The offset is the longer side scaled by (avsr[0] − 50000) / 100000. For example,
			// width 200, height 100 and avsr[0] 75000 give 200 × 25000 / 100000 = 50. With no
			// adjustments, the offset is 0, so no extra width comes from it.
			offset = (shape.GetWidth() > shape.GetHeight() ? shape.GetWidth() : shape.GetHeight()) * (Convert.ToSingle(shape.GetAdjustments().avsr[0]) - 50000) / 100000;
		}
		else
		{
			offset = 0;
		}
		// sizeExtent is shared by both calls and is not read afterwards. The start and end heads
		// write their own length extents. A head type that GetBorderWidths does not list leaves
		// its extent at 0.
		if(shape.GetOutline().bckg() != ArrowHeadType.bbsg)
		{
			GetBorderWidths(shape.GetOutline().bckg(),shape.GetOutline().bckh(),shape.GetOutline().bcki(),shape.GetOutline(),ref sizeExtent,ref startExtent);
		}
		if(shape.GetOutline().bckj() != ArrowHeadType.bbsg)
		{
			GetBorderWidths(shape.GetOutline().bckj(),shape.GetOutline().bckk(),shape.GetOutline().bckl(),shape.GetOutline(),ref sizeExtent,ref endExtent);
		}
		if(shape.GetWidth() > shape.GetHeight())
		{
			lineWidth = shape.GetOutline().bckf();
			// When the shape is thinner than either head extent, the larger extent is doubled
			// instead of the two being summed. For example, height 3, start extent 4, end extent 0
			// and bckf 1 give extraHeight = 1 + 2×4 = 9.
			if(shape.GetHeight() < startExtent || shape.GetHeight() < endExtent)
			{
				extraHeight = extraHeight + lineWidth + 2 * (startExtent > endExtent ? startExtent : endExtent);
			}
			else
			{
				extraHeight = extraHeight + lineWidth + startExtent + endExtent;
			}
			// Extra width is added only when the offset is more than half the width to either
			// side. For example, width 200, offset 200 and bckf 1 give 200 − 100 + 0.5 = 100.5.
			if(offset > shape.GetWidth() / 2f || offset < -shape.GetWidth() / 2f)
			{
				extraWidth = extraWidth + System.Math.Abs(offset) - shape.GetWidth() / 2f + lineWidth / 2f;
			}
		}
		else
		{
			float outlineWidth = shape.GetOutline().bckf();
			extraWidth = extraWidth + outlineWidth + startExtent + endExtent;
			if(offset > shape.GetHeight() / 2f || offset < -shape.GetHeight() / 2f)
			{
				extraHeight = extraHeight + System.Math.Abs(offset) - shape.GetHeight() / 2f + outlineWidth / 2f;
			}
		}
		return new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + extraWidth,shape.GetBounds().Height + extraHeight);
	}
	/// <summary>
	/// Like MeasureLabelBounds, this grows the shape's bounds for the outline, the heads and the
	/// tail offset, with three differences. Missing adjustments give a default offset. The offset
	/// test uses &gt;=. Thin shapes get no doubled head extent.
	/// </summary>
	internal static RectangleF ComputeExpandedBounds(Shape2 shape)
	{
		float extraWidth = 0;
		float sizeExtent = 0;
		float startExtent = 0;
		float endExtent = 0;
		float offset = 0;
		float extraHeight = 0;
		float lineWidth = shape.GetOutline().bckf();
		if(shape.GetAdjustments() != null)
		{
			offset = (shape.GetWidth() > shape.GetHeight() ? shape.GetWidth() : shape.GetHeight()) * (Convert.ToSingle(shape.GetAdjustments().avsr[0]) - 50000) / 100000;
		}
		else
		{
			// Without adjustments, the offset is half the longer side. A 200×100 shape gets offset
			// 100, which equals width/2 and so passes the >= test below, adding bckf/2 to the
			// width.
			offset = (shape.GetWidth() > shape.GetHeight() ? shape.GetWidth() : shape.GetHeight()) * 50000 / 100000;
		}
		if(shape.GetOutline().bckg() != ArrowHeadType.bbsg)
		{
			GetBorderWidths(shape.GetOutline().bckg(),shape.GetOutline().bckh(),shape.GetOutline().bcki(),shape.GetOutline(),ref sizeExtent,ref startExtent);
		}
		if(shape.GetOutline().bckj() != ArrowHeadType.bbsg)
		{
			GetBorderWidths(shape.GetOutline().bckj(),shape.GetOutline().bckk(),shape.GetOutline().bckl(),shape.GetOutline(),ref sizeExtent,ref endExtent);
		}
		if(shape.GetWidth() > shape.GetHeight())
		{
			extraHeight = extraHeight + lineWidth + startExtent + endExtent;
			if(System.Math.Abs(offset) >= shape.GetWidth() / 2f)
			{
				extraWidth = extraWidth + lineWidth / 2f + System.Math.Abs(offset) - shape.GetWidth() / 2f;
			}
		}
		else
		{
			// This assigns rather than adds. extraWidth is still 0 at this point, so the result is
			// the same.
			extraWidth = lineWidth + startExtent + endExtent;
			if(System.Math.Abs(offset) >= shape.GetHeight() / 2f)
			{
				extraHeight = extraHeight + lineWidth / 2f + System.Math.Abs(offset) - shape.GetHeight() / 2f;
			}
		}
		return new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetBounds().Width + extraWidth,shape.GetBounds().Height + extraHeight);
	}
	/// <summary>
	/// Writes head extents through the ref parameters. It assigns only for the five listed head
	/// types, and any other type leaves the caller's values untouched. Thin outlines (bckf ≤ 1) use
	/// per-type tables. Thicker outlines use fixed values of 3 or 5, whatever the head type.
	/// </summary>
	private static void GetBorderWidths(ArrowHeadType headType, ArrowSize size, ArrowLength length, ArrowSpec spec, ref float sizeExtent, ref float lengthExtent)
	{
		if(spec.bckf() <= 1)
		{
			// bbsl heads always get the largest values, 8 or 10. The other four types share
			// smaller values.
			if(size == ArrowSize.bbkg)
			{
				switch(headType)
				{
					case ArrowHeadType.bbsh:
						sizeExtent = 4;
						break;
					case ArrowHeadType.bbsj:
						sizeExtent = 4;
						break;
					case ArrowHeadType.bbsl:
						sizeExtent = 8;
						break;
					case ArrowHeadType.bbsk:
						sizeExtent = 4;
						break;
					case ArrowHeadType.bbsi:
						sizeExtent = 4;
						break;
				}
			}
			else
			{
				if(size == ArrowSize.bbkh)
				{
					switch(headType)
					{
						case ArrowHeadType.bbsh:
							sizeExtent = 4;
							break;
						case ArrowHeadType.bbsj:
							sizeExtent = 4;
							break;
						case ArrowHeadType.bbsl:
							sizeExtent = 8;
							break;
						case ArrowHeadType.bbsk:
							sizeExtent = 4;
							break;
						case ArrowHeadType.bbsi:
							sizeExtent = 4;
							break;
					}
				}
				else
				{
					// When size is neither bbkg nor bbkh, this stores into lengthExtent rather
					// than sizeExtent. For the five listed head types, the length block below then
					// assigns lengthExtent again.
					switch(headType)
					{
						case ArrowHeadType.bbsh:
							lengthExtent = 4;
							break;
						case ArrowHeadType.bbsj:
							lengthExtent = 4;
							break;
						case ArrowHeadType.bbsl:
							lengthExtent = 8;
							break;
						case ArrowHeadType.bbsk:
							lengthExtent = 4;
							break;
						case ArrowHeadType.bbsi:
							lengthExtent = 4;
							break;
					}
				}
			}
			// The length lookup runs after the size lookup, so its values are the final
			// lengthExtent. For example, bbsl with bbmi gives 10, and bbsh with bbmh gives 4.
			if(length == ArrowLength.bbmh)
			{
				switch(headType)
				{
					case ArrowHeadType.bbsh:
						lengthExtent = 4;
						break;
					case ArrowHeadType.bbsj:
						lengthExtent = 4;
						break;
					case ArrowHeadType.bbsl:
						lengthExtent = 8;
						break;
					case ArrowHeadType.bbsk:
						lengthExtent = 4;
						break;
					case ArrowHeadType.bbsi:
						lengthExtent = 4;
						break;
				}
			}
			else
			{
				if(length == ArrowLength.bbmi)
				{
					switch(headType)
					{
						case ArrowHeadType.bbsh:
							lengthExtent = 6;
							break;
						case ArrowHeadType.bbsj:
							lengthExtent = 4;
							break;
						case ArrowHeadType.bbsl:
							lengthExtent = 10;
							break;
						case ArrowHeadType.bbsk:
							lengthExtent = 4;
							break;
						case ArrowHeadType.bbsi:
							lengthExtent = 4;
							break;
					}
				}
				else
				{
					switch(headType)
					{
						case ArrowHeadType.bbsh:
							lengthExtent = 6;
							break;
						case ArrowHeadType.bbsj:
							lengthExtent = 6;
							break;
						case ArrowHeadType.bbsl:
							lengthExtent = 10;
							break;
						case ArrowHeadType.bbsk:
							lengthExtent = 6;
							break;
						case ArrowHeadType.bbsi:
							lengthExtent = 6;
							break;
					}
				}
			}
		}
		else
		{
			// For a thicker outline, bbkg and bbkh give 3 and any other size gives 5. The length
			// follows the same pattern with bbmh and bbmi.
			if(size == ArrowSize.bbkg)
			{
				sizeExtent = 3;
			}
			else
			{
				if(size == ArrowSize.bbkh)
				{
					sizeExtent = 3;
				}
				else
				{
					sizeExtent = 5;
				}
			}
			if(length == ArrowLength.bbmh)
			{
				lengthExtent = 3;
			}
			else
			{
				if(length == ArrowLength.bbmi)
				{
					lengthExtent = 3;
				}
				else
				{
					lengthExtent = 5;
				}
			}
		}
	}
	/// <summary>
	/// Builds the callout outline from the shape's adjustments and bounds and rotates it by the
	/// shape's angle about a center point. It returns the axis-aligned bounds of the rotated
	/// outline, inflated by half of the outline's bckf on every side.
	/// </summary>
	internal static RectangleF ComputeRotatedBounds(Shape2 shape, bool bout)
	{
		float centerX = 0;
		PointF[] points = null;
		RectangleF bounds;
		bounds = shape.GetBounds();
		GraphicsPath path = null;
		path = CalloutShape2.CreateCalloutPath(shape.GetAdjustments(),bounds);
		Matrix rotation = new Matrix();
		float centerY = 0;
		if(shape.IsQuarterTurned())
		{
			// For a quarter-turned shape with IsCancelled set, the center's X and Y are taken from
			// the opposite axes of the bounds.
			if(shape.IsCancelled())
			{
				centerX = bounds.Y + bounds.Height / 2;
				centerY = bounds.X + bounds.Width / 2;
			}
			else
			{
				centerX = bounds.X + bounds.Width / 2;
				centerY = bounds.Y + bounds.Height / 2;
			}
		}
		else
		{
			centerX = bounds.X + bounds.Width / 2;
			centerY = bounds.Y + bounds.Height / 2;
		}
		rotation.RotateAt((float)shape.GetAngle(),new PointF(ExportHelper.PassThroughFloat(centerX),ExportHelper.PassThroughFloat(centerY)));
		// Transforming the points array does not alter the path, so a new path is built from the
		// rotated points and the original point types. Both the matrix and the old path are
		// disposed once they are no longer needed.
		points = path.PathPoints;
		rotation.TransformPoints(points);
		rotation.Dispose();
		GraphicsPath original = path;
		path = new GraphicsPath(points,original.PathTypes);
		original.Dispose();
		RectangleF rotatedBounds = path.GetBounds();
		path.Dispose();
		// Inflate adds to both sides. With bckf 2, each edge moves out by 1, so width and height
		// each grow by 2.
		rotatedBounds.Inflate(shape.GetOutline().bckf() / 2,shape.GetOutline().bckf() / 2);
		return rotatedBounds;
	}
	/// <summary>
	/// Grows the shape's frame toward the callout tail given by avsr[0] and avsr[1] and then
	/// rotates it by the shape's angle. The tail's direction picks which sides grow, and negative
	/// offsets extend the rectangle left or up.
	/// </summary>
	internal static RectangleF ComputeTextBoundingBox(Shape2 shape, bool bout)
	{
		RectangleF frame;
		// When bout is set on a quarter-turned shape, width and height are swapped and the frame
		// is rotated by −90 before the measurements below.
		if(bout == true && shape.IsQuarterTurned())
		{
			frame = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetHeight(),shape.GetWidth());
			frame = CanvasPainter.RotateRectAround(frame,-90f,frame);
		}
		else
		{
			frame = new RectangleF(shape.GetLeft(),shape.GetTop(),shape.GetWidth(),shape.GetHeight());
		}
		float reachX = 0f;
		float reachY = 0f;
		float adjustX = 0f;
		float adjustY = 0f;
		float diagonalAngle;
		if(shape.GetAdjustments() != null && shape.GetAdjustments().avsr.Count > 1)
		{
			adjustX = Convert.ToSingle(shape.GetAdjustments().avsr[0]);
			adjustY = Convert.ToSingle(shape.GetAdjustments().avsr[1]);
		}
		else
		{
			// These defaults apply when there are no adjustments or fewer than two values.
			adjustX = -20473;
			adjustY = 61957;
		}
		// The reach is the distance from the frame's edge to the tail along each axis: half the
		// size plus |adjust|/100000 of the size. For example, width 100 and adjustX −20473 give 50
		// + 20.473 = 70.473.
		reachX = frame.Width / 2f + frame.Width * System.Math.Abs(adjustX / 100000);
		reachY = frame.Height / 2f + frame.Height * System.Math.Abs(adjustY / 100000);
		float tailAngle = 0;
		float extraWidth = 0;
		float extraHeight = 0;
		float offsetX = 0;
		float offsetY = 0;
		// If the tail lies inside the frame on both axes, the frame is returned as it is. This
		// return comes before the rotation by the shape's angle is applied.
		if(reachX <= frame.Width && reachY <= frame.Height)
		{
			return frame;
		}
		else
		{
			// diagonalAngle is the frame's half-diagonal angle in degrees measured from vertical.
			// A square frame gives 45. tailAngle places the tail in a full 0 to 360 range by
			// quadrant, using the signs of the adjustments.
			diagonalAngle = (float)(System.Math.Atan((double)(frame.Width / frame.Height)) * 180 / System.Math.PI);
			tailAngle = 0f;
			if(adjustX > 0 && adjustY > 0)
			{
				tailAngle = (float)(System.Math.Atan((double)(reachY / reachX)) * 180 / System.Math.PI);
			}
			else
			{
				if(adjustX <= 0 && adjustY > 0)
				{
					tailAngle = 180f - (float)(System.Math.Atan((double)(reachY / reachX)) * 180 / System.Math.PI);
				}
				else
				{
					if(adjustX < 0 && adjustY <= 0)
					{
						tailAngle = 180f + (float)(System.Math.Atan((double)(reachY / reachX)) * 180 / System.Math.PI);
					}
					else
					{
						tailAngle = 360f - (float)(System.Math.Atan((double)(reachY / reachX)) * 180 / System.Math.PI);
					}
				}
			}
			// The sectors split the circle at 90±diag, 270−diag and 270+diag. Each sector grows
			// the side the tail points through, and grows the other side only when the tail also
			// reaches past it. For example, a 100×100 frame with adjustments of 80000 and 20000
			// gives reach 130 and 70 and an angle of about 28.3. That lands in the last sector,
			// which gives width 130 and height 100.
			if(tailAngle >= 90 - diagonalAngle && tailAngle <= 90 + diagonalAngle)
			{
				extraHeight = reachY - frame.Height;
				if(reachX > frame.Width)
				{
					extraWidth = reachX - frame.Width;
				}
				if(tailAngle > 90 && tailAngle <= 90 + diagonalAngle)
				{
					offsetX = -extraWidth;
				}
			}
			else
			{
				if(tailAngle >= 90 + diagonalAngle && tailAngle <= 180f + (90f - diagonalAngle))
				{
					extraWidth = reachX - frame.Width;
					offsetX = -extraWidth;
					if(reachY > frame.Height)
					{
						extraHeight = reachY - frame.Height;
					}
					if(tailAngle > 180 && tailAngle <= 180f + (90f - diagonalAngle))
					{
						offsetY = -extraHeight;
					}
				}
				else
				{
					if(tailAngle >= 180f + (90f - diagonalAngle) && tailAngle <= 270 + diagonalAngle)
					{
						extraHeight = reachY - frame.Height;
						offsetY = -extraHeight;
						if(reachX > frame.Width)
						{
							extraWidth = reachX - frame.Width;
						}
						if(tailAngle >= 180f + (90f - diagonalAngle) && tailAngle <= 270)
						{
							offsetX = -extraWidth;
						}
					}
					else
					{
						if(tailAngle >= 270 + diagonalAngle && tailAngle <= 360)
						{
							extraWidth = reachX - frame.Width;
							if(reachY > frame.Height)
							{
								extraHeight = reachY - frame.Height;
							}
							offsetY = -extraHeight;
						}
						else
						{
							if(tailAngle >= 0 && tailAngle <= 90 - diagonalAngle)
							{
								extraWidth = reachX - frame.Width;
								if(reachY > frame.Height)
								{
									extraHeight = reachY - frame.Height;
								}
							}
						}
					}
				}
			}
			// The expanded rectangle is rotated by the shape's angle, using the unexpanded frame
			// as the reference.
			RectangleF expanded = new RectangleF(frame.X + offsetX,frame.Y + offsetY,frame.Width + extraWidth,frame.Height + extraHeight);
			expanded = CanvasPainter.RotateRectAround(frame,(float)shape.GetAngle(),expanded);
			return expanded;
		}
	}
	/// <summary>
	/// Returns the axis-aligned size of rect turned by degrees, keeping its X and Y. The width is
	/// |W·cos a| + |H·cos c| and the height is |W·sin a| + |H·sin c|, where a and c are
	/// AngleMath2.bunz of the angle and of 90 minus the angle.
	/// </summary>
	internal static RectangleF ComputeRotatedExtent(int degrees, RectangleF rect)
	{
		float heightX = 0;
		float heightY = 0;
		double angle = AngleMath2.bunz(degrees);
		double complement = AngleMath2.bunz(90 - degrees);
		float widthY = (float)(rect.Width * System.Math.Sin(angle));
		float widthX = (float)(rect.Width * System.Math.Cos(angle));
		heightX = (float)(rect.Height * System.Math.Cos(complement));
		heightY = (float)(rect.Height * System.Math.Sin(complement));
		float totalWidth = 0;
		float totalHeight = 0;
		totalWidth = System.Math.Abs(widthX) + System.Math.Abs(heightX);
		totalHeight = System.Math.Abs(widthY) + System.Math.Abs(heightY);
		return new RectangleF(rect.X,rect.Y,totalWidth,totalHeight);
	}
	/// <summary>
	/// Uses the same rotated-extent formula as ComputeRotatedExtent, with the shape's own size and
	/// angle. When there is an end head, it shifts the top (for a quarter-turned shape) or the left
	/// by 4·cos a before inflating.
	/// </summary>
	internal static RectangleF ComputeInflatedBounds(Shape2 shape)
	{
		double angle = AngleMath2.bunz(shape.GetAngle());
		double complement = AngleMath2.bunz(90 - shape.GetAngle());
		float heightX = 0;
		float heightY = 0;
		heightX = 0;
		heightY = 0;
		RectangleF result;
		result = new RectangleF();
		float widthY = (float)(shape.GetWidth() * System.Math.Sin(angle));
		float widthX = (float)(shape.GetWidth() * System.Math.Cos(angle));
		heightX = (float)(shape.GetHeight() * System.Math.Cos(complement));
		heightY = (float)(shape.GetHeight() * System.Math.Sin(complement));
		float totalWidth = 0;
		float totalHeight = 0;
		totalWidth = System.Math.Abs(widthX) + System.Math.Abs(heightX);
		totalHeight = System.Math.Abs(widthY) + System.Math.Abs(heightY);
		float left = shape.GetLeft();
		float top = shape.GetTop();
		if(shape.GetOutline().bckj() != ArrowHeadType.bbsg)
		{
			if(shape.IsQuarterTurned())
			{
				top = top + (float)(4 * System.Math.Cos(angle));
			}
			else
			{
				left = left + (float)(4 * System.Math.Cos(angle));
			}
		}
		result = new RectangleF(left,top,totalWidth,totalHeight);
		// Inflate adds bckf to every edge. With bckf 1, a 100×50 rectangle becomes 102×52, and its
		// left and top move back by 1.
		result.Inflate(shape.GetOutline().bckf(),shape.GetOutline().bckf());
		// When any head is present, 4 more units go to the smaller dimension only. For example,
		// 102×52 becomes 102×56.
		if(shape.GetOutline().bckg() != ArrowHeadType.bbsg || shape.GetOutline().bckj() != ArrowHeadType.bbsg)
		{
			if(result.Width < result.Height)
			{
				result.Width = result.Width + 4f;
			}
			else
			{
				result.Height = result.Height + 4;
			}
		}
		return result;
	}
	/// <summary>
	/// Uses the same rotated-extent formula, at the shape's left and top, with no outline or head
	/// padding.
	/// </summary>
	internal static RectangleF ComputeUnrotatedBounds(Shape2 shape)
	{
		float heightX = 0;
		float heightY = 0;
		double angle = AngleMath2.bunz(shape.GetAngle());
		double complement = AngleMath2.bunz(90 - shape.GetAngle());
		float widthY = (float)(shape.GetWidth() * System.Math.Sin(angle));
		float widthX = (float)(shape.GetWidth() * System.Math.Cos(angle));
		heightX = (float)(shape.GetHeight() * System.Math.Cos(complement));
		heightY = (float)(shape.GetHeight() * System.Math.Sin(complement));
		float totalWidth = 0;
		float totalHeight = 0;
		totalWidth = System.Math.Abs(widthX) + System.Math.Abs(heightX);
		totalHeight = System.Math.Abs(widthY) + System.Math.Abs(heightY);
		return new RectangleF(shape.GetLeft(),shape.GetTop(),totalWidth,totalHeight);
	}
	private static Color GetShadedColor(FillSettings fill, float factor, float offset)
	{
		Color color = fill.xgs();
		Color result = AdjustColorBrightness(color,factor,offset);
		return result;
	}
	/// <summary>
	/// The offset is truncated to an int and added to each RGB channel. Each channel is clamped to
	/// 0 to 255 and then multiplied by factor, and alpha is kept. For example, R 200 with offset
	/// 70.9 gives 270, clamped to 255, and with factor 0.5 that is 127.5, stored as 127. A factor
	/// above 1 or below 0 can push a channel outside 0 to 255, and Color.FromArgb then throws
	/// ArgumentException.
	/// </summary>
	internal static Color AdjustColorBrightness(Color color, float factor, float offset)
	{
		float alpha = color.A;
		float red = color.R;
		red += (int)offset;
		red = (float)(System.Math.Max(0,System.Math.Min(red,255)) * factor);
		float green = color.G;
		green += (int)offset;
		green = (float)(System.Math.Max(0,System.Math.Min(green,255)) * factor);
		float blue = color.B;
		blue += (int)offset;
		blue = (float)(System.Math.Max(0,System.Math.Min(blue,255)) * factor);
		Color adjusted = Color.FromArgb((int)alpha,(int)red,(int)green,(int)blue);
		return adjusted;
	}
	/// <summary>
	/// The colors are adjusted in place in the array returned by blend.Colors. The new ColorBlend
	/// is given that same array and blend.Positions.
	/// </summary>
	internal static ColorBlend AdjustColorBlend(ColorBlend blend, float factor, float offset)
	{
		Color[] colors = blend.Colors;
		for (int i=0; i<colors.Length; i++)
		{
			colors[i] = AdjustColorBrightness(colors[i],factor,offset);
		}
		ColorBlend adjusted = new ColorBlend();
		adjusted.Colors = colors;
		adjusted.Positions = blend.Positions;
		return adjusted;
	}
	internal static Brush CreateFillBrush(FillSettings fill, RectangleF rect, float factor, float offset)
	{
		// Color.Empty has alpha 0, so a fill for which xgr() is true still returns a brush, but it
		// paints nothing visible.
		if(fill.xgr())
		{
			Brush empty = new SolidBrush(Color.Empty);
			return empty;
		}
		Brush brush = null;
		// Only the solid-color branch applies factor and offset. A brush from xgt().ahck(rect) is
		// used without shading.
		if(fill.xgu())
		{
			brush = fill.xgt().ahck(rect);
		}
		else
		{
			brush = new SolidBrush(GetShadedColor(fill,factor,offset));
		}
		// When xgn is set, the brush is replaced by the result of TransformBrush, which receives
		// the negation of xgo.
		if(fill.xgn == true)
		{
			brush = TransformBrush(brush,!fill.xgo);
		}
		return brush;
	}
	/// <summary>
	/// Follows the same steps as CreateFillBrush but uses the fill's color unshaded.
	/// </summary>
	internal static Brush CreateBrush(FillSettings fill, RectangleF rect)
	{
		if(fill.xgr())
		{
			Brush empty = new SolidBrush(Color.Empty);
			return empty;
		}
		Brush brush = null;
		if(fill.xgu())
		{
			brush = fill.xgt().ahck(rect);
		}
		else
		{
			brush = new SolidBrush(fill.xgs());
		}
		if(fill.xgn == true)
		{
			brush = TransformBrush(brush,!fill.xgo);
		}
		return brush;
	}
	internal static Brush CreateDefaultPathBrush(FillSettings fill, GraphicsPath path)
	{
		Brush brush = CreatePathBrush(fill,path,false);
		return brush;
	}
	/// <summary>
	/// Gradient brushes here are built from the path rather than a rectangle. They receive a null
	/// OutlinePen, the esbc flag and 1f.
	/// </summary>
	internal static Brush CreatePathBrush(FillSettings fill, GraphicsPath path, bool esbc)
	{
		if(fill.xgr())
		{
			Brush empty = new SolidBrush(Color.Empty);
			return empty;
		}
		Brush brush = null;
		if(fill.xgu())
		{
			brush = fill.xgt().ahck(path,(OutlinePen)null,esbc,1f);
		}
		else
		{
			brush = new SolidBrush(fill.xgs());
		}
		if(fill.xgn == true)
		{
			brush = TransformBrush(brush,!fill.xgo);
		}
		return brush;
	}
	/// <summary>
	/// This requests a shaded brush with fixed factor and offset arguments. If the result is null,
	/// it falls back to a fixed opaque solid color.
	/// </summary>
	internal static Brush CreateFallbackBrush(FillSettings fill, GraphicsPath path)
	{
		Brush brush = CreateBrush(fill,path,0.8039216f,0f);
		if(brush == null)
		{
			brush = new SolidBrush(Color.FromArgb(255,184,192,199));
		}
		return brush;
	}
}
