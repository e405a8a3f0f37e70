/*
 * Static chart helpers. DrawGuideLines draws short lines from each label anchor, clipped to a
 * rectangle, with optional end caps. PruneByRange drops labels outside a time-scale axis's limits,
 * along with the same-index point of every series. ApplyLogScaling replaces positive point values
 * by their base-10 logarithms and flags non-positive ones.
 */
using System;
using System.Collections;
using System.Drawing;

internal struct SectionBorders
{
	internal static void DrawGuideLines(Canvas canvas, DataLabel3 label, ChartType2 chartType, Rectangle bounds)
	{
		// An empty rectangle or a null label draws nothing.
		if (ExportHelper.IsEmptyRect(bounds))
		{
			return;
		}
		if (label == null)
		{
			return;
		}
		for (int i = 0; i < label.budv.Count; i++)
		{
			AnchorPoint anchor = (AnchorPoint)label.budv[i];
			PointF position = anchor.Position;
			float minusLength = anchor.Scale;
			float plusLength = anchor.Rotation;
			float startX = position.X;
			float startY = position.Y;
			// Half the cap width: each cap spans 6 units across the line's end.
			float capSize = 3f;
			// An anchor is skipped when either length is NaN, its position is empty, or the mode
			// is None.
			if (!float.IsNaN(minusLength) && !float.IsNaN(plusLength) && !position.IsEmpty && label.rwe() != LabelMode2.None)
			{
				bool vertical = label.rwi();
				// Chart types that IsSpecialKind accepts always get the horizontal layout,
				// whatever rwi() says.
				if (AxisScaleHelper.IsSpecialKind(chartType))
				{
					vertical = false;
				}
				if (vertical)
				{
					// An anchor whose X lies outside left..right draws nothing. The start Y is
					// clamped into top..bottom.
					if (position.X >= (float)bounds.Left && position.X <= (float)bounds.Right)
					{
						if (startY < (float)bounds.Top)
						{
							startY = bounds.Top;
						}
						if (startY > (float)bounds.Bottom)
						{
							startY = bounds.Bottom;
						}
						if (label.rwe() == LabelMode2.Both || label.rwe() == LabelMode2.Plus)
						{
							// The plus line runs upward. With Y 100, length 30 and top 80, the end
							// at 70 is clamped to 80.
							PointF end = new PointF(position.X, position.Y - plusLength);
							if (end.Y < (float)bounds.Top)
							{
								end.Y = bounds.Top;
							}
							if (end.Y > (float)bounds.Bottom)
							{
								end.Y = bounds.Bottom;
							}
							// A zero length skips the line, but the cap test below can still draw
							// a cap at the position.
							if (plusLength != 0f)
							{
								ShapeDrawing2.FillRegion(canvas, startX, startY, end.X, end.Y, label.budw());
							}
							// Caps test the unclamped end, so a line cut off at the edge gets no
							// cap.
							if (label.rwj() && position.Y - plusLength >= (float)bounds.Top && position.Y - plusLength <= (float)bounds.Bottom)
							{
								ShapeDrawing2.FillRegion(canvas, position.X - capSize, position.Y - plusLength, position.X + capSize, position.Y - plusLength, label.budw());
							}
						}
						if (label.rwe() == LabelMode2.Both || label.rwe() == LabelMode2.Minus)
						{
							// The minus line runs downward by the Scale length, clamped the same
							// way.
							PointF end = new PointF(position.X, position.Y + minusLength);
							if (end.Y < (float)bounds.Top)
							{
								end.Y = bounds.Top;
							}
							if (end.Y > (float)bounds.Bottom)
							{
								end.Y = bounds.Bottom;
							}
							if (minusLength != 0f)
							{
								ShapeDrawing2.FillRegion(canvas, startX, startY, end.X, end.Y, label.budw());
							}
							if (label.rwj() && position.Y + minusLength >= (float)bounds.Top && position.Y + minusLength <= (float)bounds.Bottom)
							{
								ShapeDrawing2.FillRegion(canvas, position.X - capSize, position.Y + minusLength, position.X + capSize, position.Y + minusLength, label.budw());
							}
						}
					}
				}
				else
				{
					// Horizontal layout clamps the start X before checking the row, then runs plus
					// to the right and minus to the left.
					if (startX < (float)bounds.Left)
					{
						startX = bounds.Left;
					}
					if (startX > (float)bounds.Right)
					{
						startX = bounds.Right;
					}
					if (position.Y >= (float)bounds.Top && position.Y <= (float)bounds.Bottom)
					{
						if (label.rwe() == LabelMode2.Both || label.rwe() == LabelMode2.Plus)
						{
							PointF end = new PointF(position.X + plusLength, position.Y);
							if (end.X < (float)bounds.Left)
							{
								end.X = bounds.Left;
							}
							if (end.X > (float)bounds.Right)
							{
								end.X = bounds.Right;
							}
							if (plusLength != 0f)
							{
								ShapeDrawing2.FillRegion(canvas, startX, startY, end.X, end.Y, label.budw());
							}
							if (label.rwj() && position.X + plusLength >= (float)bounds.Left && position.X + plusLength <= (float)bounds.Right)
							{
								ShapeDrawing2.FillRegion(canvas, position.X + plusLength, position.Y - capSize, position.X + plusLength, position.Y + capSize, label.budw());
							}
						}
						if (label.rwe() == LabelMode2.Both || label.rwe() == LabelMode2.Minus)
						{
							PointF end = new PointF(position.X - minusLength, position.Y);
							if (end.X < (float)bounds.Left)
							{
								end.X = bounds.Left;
							}
							if (end.X > (float)bounds.Right)
							{
								end.X = bounds.Right;
							}
							if (minusLength != 0f)
							{
								ShapeDrawing2.FillRegion(canvas, startX, startY, end.X, end.Y, label.budw());
							}
							// Only this cap check keeps half a unit inside both edges; the other
							// three accept ends lying exactly on the border.
							if (label.rwj() && position.X - minusLength >= (float)bounds.Left + 0.5f && position.X - minusLength <= (float)bounds.Right - 0.5f)
							{
								ShapeDrawing2.FillRegion(canvas, position.X - minusLength, position.Y - capSize, position.X - minusLength, position.Y + capSize, label.budw());
							}
						}
					}
				}
			}
		}
	}

	internal static void PruneByRange(Axis2 axis, ArrayList labels, SeriesCollection3 seriesList)
	{
		// Pruning applies only to time-scale axes with labels and series, numeric labels, and at
		// least one of aayh/aayi false.
		if (axis.aaxh() != AxisKind3.TimeScale)
		{
			return;
		}
		if (labels.Count <= 0)
		{
			return;
		}
		if (seriesList.Count <= 0)
		{
			return;
		}
		if (axis.aayh() && axis.aayi())
		{
			return;
		}
		if (!AxisScaleHelper.HasNumericLabels(axis))
		{
			return;
		}
		for (int i = 0; i < labels.Count; i++)
		{
			// A label converted above aaxw is dropped when aayh() is false, and one below aaya is
			// dropped when aayi() is false.
			AxisScaleHelper.TryConvertToInt(((StyleNode)labels[i]).bccc(), axis.bnuk().aded(), out var result);
			if (!axis.aayh() && result > axis.aaxw())
			{
				// The label and the point at the same index in every series are removed together
				// so positions stay aligned. The decrement revisits the slot the next label
				// shifted into.
				RemovePointAt(seriesList, i);
				labels.RemoveAt(i);
				i--;
			}
			if (!axis.aayi() && result < axis.aaya())
			{
				RemovePointAt(seriesList, i);
				labels.RemoveAt(i);
				i--;
			}
		}
	}

	[ToggleAttribute(true)]
	private static void RemovePointAt(SeriesCollection3 seriesList, int index)
	{
		for (int i = 0; i < seriesList.Count; i++)
		{
			ItemCollection7 points = seriesList.azfl(i).bwyn();
			// A point is removed only when index lies within the series.
			if (points.Count > index)
			{
				points.RemoveAt(index);
			}
		}
	}

	internal static void ApplyLogScaling(Axis2 valueAxis, Axis2 categoryAxis, SeriesCollection3 seriesList, ChartSeries3 series)
	{
		// Nothing is rescaled when bwzk() is true.
		if (series.bwzk())
		{
			return;
		}
		// Base 10, so 1000 becomes 3 and 0.01 becomes -2.
		int logBase = 10;
		// The value pass runs only when the value axis reports aaxl() and the series reports
		// bwzq().
		if (valueAxis.aaxl() && series.bwzq())
		{
			for (int i = 0; i < seriesList.Count; i++)
			{
				// The count comes from knm() while points come from bwyn(). Null points are
				// skipped.
				for (int j = 0; j < seriesList[i].knm().Count; j++)
				{
					DataPoint2 point = seriesList.azfl(i).bwyn().GetItem(j);
					if (point == null)
					{
						continue;
					}
					// The raw value goes to bxox before bnrk gets its log. A non-positive value
					// keeps its number and is flagged via bnrk(true).
					if (point.bnrp() > 0.0)
					{
						point.bxox(point.bnrp());
						point.bnrk(Math.Log(point.bnrp(), logBase));
					}
					else
					{
						point.bnrk(true);
					}
				}
			}
			// For each item, akjo and akjl are logged independently when positive; non-positive
			// ones are left as they are, with no flag.
			if (seriesList.azfy())
			{
				for (int k = 0; k < seriesList.azfv().Count; k++)
				{
					CollectionItem item = (CollectionItem)seriesList.azfv()[k];
					if (item != null)
					{
						if (item.akjo() > 0.0)
						{
							item.akjk(Math.Log(item.akjo(), logBase));
						}
						if (item.akjl() > 0.0)
						{
							item.akjj(Math.Log(item.akjl(), logBase));
						}
					}
				}
			}
		}
		// The category pass runs whenever the category axis reports aaxl(), whether or not the
		// value pass ran.
		if (!categoryAxis.aaxl())
		{
			return;
		}
		for (int l = 0; l < seriesList.Count; l++)
		{
			for (int m = 0; m < seriesList[l].knm().Count; m++)
			{
				DataPoint2 point = seriesList.azfl(l).bwyn().GetItem(m);
				if (point != null)
				{
					if (point.bnrv() > 0.0)
					{
						point.bxpg(point.bnrv());
						point.bnrj(Math.Log(point.bnrv(), logBase));
					}
					else
					{
						// A non-positive category value sets the same bnrk(true) flag as the value
						// pass.
						point.bnrk(true);
					}
				}
			}
		}
	}
}
