/*
 * Lays out a chart's plot area inside one shape group. It measures margins from the axes and from
 * each visible chart group, draws the plot-area rectangle inside them, renders every chart group
 * and then the render context's layers, and finally offsets the group to the computed bounds.
 * BuildLayout fixes that order: the margin pass fills the margin fields, calculatedBounds and
 * marginCache, and the drawing pass reads them. Everything added between PushGroup and PopGroup
 * lands in the current group, so each push needs its matching pop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenbeMex.Drawing.Charts;

/// <exclude/>
internal sealed partial class ChartLayoutBuilder
{
	#region Fields

	private readonly ChartGroup chart;

	private readonly ChartContext2 chartFacade;

	private readonly ChartContext4 renderContext;

	/// <summary>
	/// Starts as the inner bounds computed in the constructor. Non-empty axis bounds can replace it
	/// during the margin pass, and its origin becomes the translation of the returned group.
	/// </summary>
	private RectangleF calculatedBounds;

	private readonly RectangleF originalBounds;

	private bool swapAxes;

	private float leftMargin;
	private float topMargin;

	private float rightMargin;

	private float bottomMargin;

	/// <summary>Keeps margins of series data</summary>
	private readonly Dictionary<long, IGeometryCalculator> marginCache = new Dictionary<long, IGeometryCalculator>();

	#endregion

	/// <summary>Initializes a new instance of the <see cref="ChartLayoutBuilder" /> class</summary>
	/// <param name="chart">The chart</param>
	internal ChartLayoutBuilder(ChartContext2 chart, ChartContext4 context, RectangleF bounds)
	{
		chartFacade = chart;
		this.chart = chart.GetChartGroup();
		originalBounds = bounds;
		calculatedBounds = AxisLayoutHelper.ComputeInnerBounds(bounds, this.chart.GetShapeFormat(), context);
		renderContext = context;
	}

	/// <summary>Calculates the plot area layout</summary>
	/// <returns>The plot area layout</returns>
	internal ShapeGroup BuildLayout()
	{
		ShapeGroup view = new ShapeGroup(null);
		renderContext.PushGroup(view);

		// Margins must be known before the plot area is drawn, because CalculateMarginsRect reads
		// them.
		CalculateMargins();
		DrawPlotArea();
		DrawChartGroups();
		HideReplacedAxes();
		view.SetTransform(new TransformMatrix());
		// Children are drawn relative to the origin, so translating by the bounds origin moves the
		// whole layout into place. For example, bounds at (40, 10) shift every child by 40 right
		// and 10 down.
		view.GetTransform().Translate(calculatedBounds.X, calculatedBounds.Y, MatrixOrder.Prepend);
		renderContext.PopGroup();
		return view;
	}

	#region Implementation

	private void DrawPlotArea()
	{
		BaseSerializer style = GetPlotAreaStyle();
		DrawingShape plotArea = DrawingShape.FromRectangle(CalculateMarginsRect());
		AxisLayoutHelper.ApplyFormatting(plotArea, chart.GetFormatting(), (RenderState4)null, style, 1);
		renderContext.GetCurrentGroup().Add(plotArea);
	}

	private BaseSerializer GetPlotAreaStyle()
	{
		// A lone pie group takes precedence over a 3D view; otherwise the default style is used.
		if (chart.GetGroups().Count == 1 && chart.GetFirstGroup().IsPie())
		{
			return renderContext.GetStyles().GetPieStyle();
		}

		if (chartFacade.GetView3D() != null)
		{
			return renderContext.GetStyles().Get3DStyle();
		}

		return renderContext.GetStyles().GetDefaultStyle();
	}

	/// <summary>Calculates the margins</summary>
	private void CalculateMargins()
	{
		ChartLayoutEngine engine = new ChartLayoutEngine(originalBounds, renderContext);
		engine.Layout();
		// Remembered so that HideReplacedAxes can later hide the auto-created axes.
		swapAxes = engine.AxisReplaced;

		CalculateAxisMargins();
		foreach (ChartContext group in chart.GetVisibleGroups())
		{
			IGeometryCalculator calculator = GetCalculator(group);
			ExtendMargins(calculator);
		}

		ApplyMargins();
	}

	private void ApplyMargins()
	{
		// Each cached calculator receives the current margins. If its own reported values then
		// differ, the margins grow again, so calculators later in the loop can see larger margins
		// than earlier ones.
		foreach (KeyValuePair<long, IGeometryCalculator> pair in marginCache)
		{
			IGeometryCalculator calculator = pair.Value;
			calculator.SetBounds(leftMargin, rightMargin, topMargin, bottomMargin);
			if (topMargin != calculator.GetRight() || bottomMargin != calculator.GetBottom())
			{
				ExtendMargins(calculator);
			}
		}
	}

	private void ExtendMargins(IGeometryCalculator calculator)
	{
		// Margins only grow: each one keeps the larger of its value and one calculator value.
		// Repeated calls therefore end with margins that cover every calculator seen.
		leftMargin = Math.Max(leftMargin, calculator.GetTop());
		rightMargin = Math.Max(rightMargin, calculator.GetLeft());
		topMargin = Math.Max(topMargin, calculator.GetRight());
		bottomMargin = Math.Max(bottomMargin, calculator.GetBottom());
	}

	private void CalculateAxisMargins()
	{
		if (!HasDefaultShape())
		{
			return;
		}

		foreach (ChartContext group in chart.GetGroups())
		{
			// Primary groups, and secondary groups whose axis group index is at most 1, are
			// measured.
			if (!group.IsSecondary() || group.GetAxisGroup().GetIndex() <= 1)
			{
				if (ShouldCalcMargins(group))
				{
					AxisRenderer2 calc = new AxisRenderer2(chartFacade, group, renderContext, calculatedBounds, HasDefaultShape());
					calc.Reset();
					RectangleF markerRect = calc.GetAxisBounds();

					// Non-empty axis bounds replace the working bounds and drop every cached
					// calculator, since those were measured against the old bounds.
					if (!markerRect.IsEmpty)
					{
						marginCache.Clear();
						calculatedBounds = markerRect;
					}
					else
					{
						// A secondary group on axis group 1 ends the whole loop here, and no later
						// groups are measured.
						if (group.IsSecondary() && group.GetAxisGroup().GetIndex() == 1)
						{
							return;
						}

						long key = GetCacheKey(group);
						marginCache[key] = calc;
					}
				}
			}
		}
	}

	private static long GetCacheKey(ChartContext group)
	{
		if (!group.HasAxes())
		{
			return 0L;
		}

		IChartAxisPair axes = (IChartAxisPair)group;
		long categoryId = axes.GetCategoryAxis().GetId();
		long valueId = axes.GetValueAxis().GetId();
		// The category id fills the high 32 bits and the value id is added below. For example, ids
		// 3 and 5 give 3 * 4294967296 + 5 = 12884901893. Every group without axes shares key 0.
		return (categoryId << 32) + valueId;
	}

	private void DrawChartGroups()
	{
		// Groups are drawn only if at least one is visible, but then all of them are passed on;
		// DrawChartGroup skips rendering hidden ones. Layers are drawn either way.
		if (chart.GetVisibleGroups().Count > 0)
		{
			foreach (ChartContext group in chart.GetGroups())
			{
				DrawChartGroup(group);
			}
		}

		DrawLayers();
	}

	private void DrawLayers()
	{
		ShapeGroup layers = new ShapeGroup(null);
		renderContext.PushGroup(layers);
		for (int i = 0; i < renderContext.GetLayers().Length; i++)
		{
			ShapeGroup layer = renderContext.GetLayers()[i];
			if (layer != null && layer.GetCount() > 0)
			{
				// Only the listed layer indices are clipped, and only once some chart group has
				// set non-empty clip bounds.
				if (IsClippedLayer(i))
				{
					if (!renderContext.GetClipBounds().IsEmpty)
					{
						layer.SetClipPath(PathData.FromRectangle(renderContext.GetClipBounds()));
					}
				}

				renderContext.GetCurrentGroup().Add(layer);
			}
		}
		renderContext.PopGroup();
	}

	private void DrawChartGroup(ChartContext group)
	{
		IGeometryCalculator calculator = GetCalculator(group);
		calculator.Invalidate();
		calculator.Commit();
		// The first group drawn while the clip bounds are empty supplies them from its
		// calculator's rectangle.
		if (renderContext.GetClipBounds().IsEmpty)
		{
			renderContext.SetClipBounds(calculator.GetRectangle());
		}

		if (!group.IsHidden())
		{
			group.Render(calculator, renderContext);
			group.FinishRender();
		}

		calculator.Normalize();
	}

	private void HideReplacedAxes()
	{
		if (swapAxes)
		{
			foreach (ChartAxis axis in chart.GetAxes())
			{
				// Only auto-created axes that are still visible are switched off.
				if (axis.IsAutoCreated() && !axis.Hidden)
				{
					axis.GetProperties().SetProperty(AxisPropertyKey.Visible, false);
				}
			}
		}
	}

	private static bool IsClippedLayer(int layerIndex)
	{
		switch (layerIndex)
		{
			case 1:
			case 2:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 14:
			case 17:
			case 18:
			case 19:
			case 24:
				return true;
			default:
				return false;
		}
	}

	private RectangleF CalculateMarginsRect()
	{
		if (chartFacade.GetView3D() != null)
		{
			return new RectangleF(0, 0, calculatedBounds.Width, calculatedBounds.Height);
		}

		// Without a 3D view the rectangle sits inside the margins. For example, width 400 with
		// left 30 and right 20 gives 350; margins wider than the bounds give 0.
		return new RectangleF(leftMargin, topMargin, GetChartGroupsWidth(), GetChartGroupsHeight());
	}

	internal RectangleF GetBoundsWithOffset()
	{
		TransformMatrix transform = new TransformMatrix();
		transform.Translate(calculatedBounds.X, calculatedBounds.Y, MatrixOrder.Prepend);
		// Applies the same translation as BuildLayout, giving the plot-area rectangle in the outer
		// coordinates.
		return GeometryHelper3.TransformRect(CalculateMarginsRect(), transform);
	}

	private static bool ShouldCalcMargins(ChartContext group)
	{
		// These group types get no axis margins.
		return !group.IsPie() && !group.IsDoughnut() && !group.IsRadar() && !group.IsSurface();
	}

	internal RectangleF GetBounds()
	{
		return calculatedBounds;
	}

	private float GetChartGroupsWidth()
	{
		return Math.Max(calculatedBounds.Width - (leftMargin + rightMargin), 0);
	}
	private float GetChartGroupsHeight()
	{
		return Math.Max(calculatedBounds.Height - (topMargin + bottomMargin), 0);
	}

	private bool HasDefaultShape()
	{
		return chart.HasDefaultShape();
	}
	#endregion
}
