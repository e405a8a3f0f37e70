/*
 * Holds a group of chart series that share one chart kind, normalizes their values and hands
 * rendering to a renderer. Visible series, primary series, series type, maximum point count,
 * document and axes are worked out on first use and cached; ResetCaches and CloneGroup clear some
 * of them. InitializeChart must run before the AttachHandler, DetachHandler and FlushUpdates
 * calls, because it fills blanks, applies stacking and only then creates the renderer they
 * delegate to. AdvanceStage is called once per axis, and the order of those calls decides which
 * axis id slot each axis fills.
 */
using System.Collections.Generic;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Base of a group of chart series that share a chart type and axes.
/// </summary>
internal abstract class ChartGroupBase : IChartBuilder
{
	/// <summary>
	/// Sentinel for "no series type cached yet"; while mSeriesType holds it, GetSeriesType falls
	/// back to GetDefaultSeriesType.
	/// </summary>
	private const ChartSeriesType UnsetSeriesType = (ChartSeriesType)(-1);

	/// <summary>
	/// Built lazily by GetVisibleSeries and cleared by ResetCaches and CloneGroup, so later
	/// visibility changes are not seen until one of those runs.
	/// </summary>
	private List<ChartSeries> mVisibleSeries;
	private ChartSeriesList mSeries;
	private ChartSeries mPrimarySeries;
	private PropertyStore mProperties;
	/// <summary>
	/// Resolved lazily from the chart shape in GetDocument, or set directly through SetDocument.
	/// </summary>
	[ZenbeMex.XAttr.BackReference]
	private DocumentBase mDocument;
	/// <summary>
	/// Counts AdvanceStage calls; only the values 0, 1 and 2 are accepted.
	/// </summary>
	private int mStage;
	/// <summary>
	/// Set by SetChartContext. GetContext returns it and GetChartPart reads through it;
	/// ReportWarning drops warnings while it is null.
	/// </summary>
	private ChartAxesHolder mAxesHolder;
	/// <summary>
	/// Created by InitializeChart; the render delegates read it without a null check.
	/// </summary>
	private ChartSeriesRenderer mRenderer;
	/// <summary>
	/// The three axis fields are filled lazily by their getters or set through the setters, and
	/// CloneGroup clears them.
	/// </summary>
	private ChartAxis mPrimaryAxis;
	private ChartAxis mSecondaryAxis;
	private ChartAxis mDepthAxis;

	internal abstract ChartTypeCode GetChartKind();

	internal abstract ChartSeriesType GetDefaultSeriesType();

	/// <summary>
	/// A value of -1 means not computed yet. ComputeStackedValues resets it so it is counted again
	/// from the current series.
	/// </summary>
	private int mMaxPointCount = -1;
	private ChartSeriesType mSeriesType = UnsetSeriesType;

	protected ChartGroupBase()
	{
	}

	internal void ReportWarning(WarningType warningType, string warningDescription)
	{
		if (mAxesHolder != null)
			mAxesHolder.ReportWarning(warningType, warningDescription);
	}

	/// <summary>
	/// Each call fills the next axis slot. The first call stores the primary axis id and returns
	/// Category, or Value for Funnel. The second stores the secondary id and returns Value. For
	/// non-extended kinds the third stores the depth id and returns Series; for extended kinds it
	/// stores nothing and returns Value only for Pareto, otherwise None. A fourth call throws, and
	/// mStage advances only when no exception is thrown.
	/// </summary>
	internal AxisRole AdvanceStage(int axisId)
	{
		AxisRole role = AxisRole.None;

		switch (mStage)
		{
			case 0:
				role = GetSeriesType() == ChartSeriesType.Funnel ? AxisRole.Value : AxisRole.Category;
				GetPropertyBag().SetValue(PropertyKey.PrimaryAxisId, axisId);
				break;
			case 1:
				GetPropertyBag().SetValue(PropertyKey.SecondaryAxisId, axisId);
				role = AxisRole.Value;
				break;
			case 2:
				if (IsExtendedType())
				{
					if (GetSeriesType() == ChartSeriesType.Pareto) role = AxisRole.Value;
				}
				else
				{
					GetPropertyBag().SetValue(PropertyKey.DepthAxisId, axisId);
					role = AxisRole.Series;
				}
				break;
			default:
				throw new System.ArgumentException(StringTable.Get(1247260570));
		}
		mStage++;
		return role;
	}

	internal void SetChartContext(ChartAxesHolder axesHolder)
	{
		this.mAxesHolder = axesHolder;
	}

	/// <summary>
	/// Changes the Visible attribute only when a primary axis exists and is already visible;
	/// otherwise the call does nothing.
	/// </summary>
	internal void SetAutoUpdate(bool value)
	{
		if (GetPrimaryAxis() != null && GetPrimaryAxis().IsVisibleAxis())
		{
			GetPrimaryAxis().GetFormatAttributes().SetValue(ChartAttributeKey.Visible, value);
		}
	}

	/// <summary>
	/// Caches the first series' type once. It does nothing if a type is already cached or there are
	/// no series. ParetoLine is stored as Pareto so that AdvanceStage and the type checks see a
	/// single Pareto type.
	/// </summary>
	internal void CacheSeriesType()
	{
		if (mSeriesType != UnsetSeriesType || mSeries == null || mSeries.GetCount() == 0)
		{
			return;
		}

		mSeriesType = mSeries[0].SeriesType;

		if (mSeriesType == ChartSeriesType.ParetoLine)
			mSeriesType = ChartSeriesType.Pareto;
	}

	/// <summary>
	/// Blanks are handled before stacking, so spanned or zero-filled points take part in the
	/// running sums. Stacking then runs only for Stacked and PercentStacked, and only on series
	/// whose value data is numeric.
	/// </summary>
	private void ComputeStackedValues()
	{
		if (IsEmptyChart())
			return;

		ApplyBlanksMode();

		if (!IsStackedOrPercent())
			return;

		// Forces GetMaxPointCount to count again, so the arrays below match the current point
		// counts.
		mMaxPointCount = -1;

		double[] totals = ChartRenderHelper.GetSeriesTotals(this);
		// Running sums for each category index. Negative bar values go into a separate sum so they
		// stack below zero and do not reduce the positive stack.
		double[] prevPositives = new double[GetMaxPointCount()];
		double[] prevNegatives = new double[GetMaxPointCount()];
		foreach (ChartSeries series in GetSeries2())
		{
			if (series.GetValueData().GetTabAlignment() == AxisKind2.Numeric)
			{
				MergeSeriesDataPoints(series, prevNegatives, prevPositives, totals);
				series.GetValueData().GetPoints().Resize(GetMaxPointCount());
			}
		}
	}

	/// <summary>
	/// For each index up to the group's maximum, a point that is missing, non-numeric or NaN counts
	/// as 0. Its value is added to the matching running sum, and the cumulative sum, or its share
	/// of the total in percent mode, replaces the point while keeping the original format code.
	/// Example: values 3 and 5 at one index with a total of 8 are written as 3 and 8 when stacked,
	/// or 0.375 and 1.0 when percent-stacked.
	/// </summary>
	private void MergeSeriesDataPoints(ChartSeries series,
									  double[] prevNegatives,
									  double[] prevPositives,
									  double[] totals)
	{
		int pointIndex;
		DataPoint cp;
		double[] prevValues;
		ParagraphFormatState targetDataMap = series.GetValueData();

		for (pointIndex = 0; pointIndex < GetMaxPointCount(); pointIndex++)
		{
			cp = targetDataMap.GetPoints().GetAt(pointIndex);

			bool hasValue = cp != null && cp.GetKind() == AxisKind2.Numeric;
			double currentValue;
			string formatCode = hasValue ? ((GridTick)cp).GetFormatCode() : null;
			currentValue = hasValue ? double.IsNaN(cp.GetValue()) ? 0 : cp.GetValue() : 0;

			// Only bar kinds split by sign; for every other kind all values, including negatives,
			// go into prevPositives.
			prevValues = currentValue < 0 && IsBarType() ? prevNegatives : prevPositives;
			prevValues[pointIndex] += currentValue;
			double pointValue = HasStackedValues() ? prevValues[pointIndex] / totals[pointIndex] : prevValues[pointIndex];
			targetDataMap.GetPoints().Set(new GridTick(pointIndex, pointValue, formatCode));
		}
	}

	/// <summary>
	/// Reads the chart space's display-blanks setting. Span interpolates the gaps between present
	/// points, Zero writes 0 into the missing points, and any other mode leaves the gaps as they
	/// are.
	/// </summary>
	private void ApplyBlanksMode()
	{
		switch (GetContext().GetChartSpace().GetDisplayBlanksAs())
		{
			case BlanksMode.Span:
				foreach (ChartSeries series1 in GetSeries2())
				{
					ParagraphFormatState seriesValues = series1.GetValueData();
					ParagraphFormatState xValues = series1.GetCategoryData();
					IndexedList<DataPoint> tickOffsets = GetTickOffsets(series1);
					// Walks consecutive pairs of present value indices. Example: with points at
					// indices 1 and 4, Process fills indices 2 and 3 by interpolating along the
					// line from point 1 to point 4.
					for (int i = 0; i < tickOffsets.GetCount() - 1; i++)
					{
						int xOffset = tickOffsets.GetKeyAt(i);
						int xNextOffset = tickOffsets.GetKeyAt(i + 1);
						DataPoint px = xValues.GetPointAt(xOffset);
						DataPoint py = seriesValues.GetPointAt(xOffset);

						DataPoint npx = xValues.GetPointAt(xNextOffset);
						DataPoint npy = seriesValues.GetPointAt(xNextOffset);

						// A pair is skipped when either end lacks a valid x or y, so the gap
						// between them stays empty.
						if (DataPoint.IsNullOrInvalid(px) ||
							DataPoint.IsNullOrInvalid(py) ||
							DataPoint.IsNullOrInvalid(npx) ||
							DataPoint.IsNullOrInvalid(npy)) continue;
						PointF start = new PointF(px.GetSingleValue(), py.GetSingleValue());
						PointF end = new PointF(npx.GetSingleValue(), npy.GetSingleValue());
						Process(xOffset, xNextOffset, xValues, start, end,
								series1.GetValueData());
					}
				}
				break;
			case BlanksMode.Zero:
				FillEmptyPoints();
				break;
		}
	}

	/// <summary>
	/// Fills only the indices strictly between the two ends, skipping any index that has no x
	/// value. Each y is read off the start–end line at that index's own x value, so uneven x
	/// spacing is kept.
	/// </summary>
	private static void Process(int i, int i1, ParagraphFormatState xValues, PointF start, PointF end,
							   ParagraphFormatState targetSeries)
	{
		for (int t = i + 1; t < i1; t++)
		{
			DataPoint targetPoint = xValues.GetPointAt(t);
			if (targetPoint == null) continue;
			PointF pointF = ChartRenderHelper.InterpolateYAt(start, end, targetPoint.GetValue());
			BoundaryTick targetPointF = new BoundaryTick(t, pointF.Y, false);
			targetSeries.GetPoints().Set(targetPointF);
		}
	}

	/// <summary>
	/// Maps each index to its value point for every index that has one, in ascending index order.
	/// </summary>
	private static IndexedList<DataPoint> GetTickOffsets(ChartSeries sc)
	{
		IndexedList<DataPoint> tickOffsets = new IndexedList<DataPoint>();
		for (int i = 0; i < sc.GetPointCount(); i++)
		{
			DataPoint point = sc.GetValueData().GetPointAt(i);
			if (point != null) tickOffsets.Add(i, point);
		}
		return tickOffsets;
	}

	/// <summary>
	/// Every missing value index below the series' point count becomes a 0-valued point; values
	/// that are already present are left unchanged.
	/// </summary>
	private void FillEmptyPoints()
	{
		foreach (ChartSeries sc in GetSeries2())
		{
			ParagraphFormatState values = sc.GetValueData();
			for (int i = 0; i < sc.GetPointCount(); i++)
			{
				if (values.GetPointAt(i) == null)
				{
					values.GetPoints().Set(new BoundaryTick(i, 0, false));
				}
			}
		}
	}

	/// <summary>
	/// These delegates need InitializeChart to have run first, since mRenderer is null until then.
	/// </summary>
	internal void AttachHandler(ChartScale scale, ChartContext context)
	{
		mRenderer.RenderChart(scale, context);
	}

	internal void AttachHandler(LegendInfo legend, ChartContext context)
	{
		mRenderer.RenderData(legend, context);
	}

	internal void DetachHandler(LegendInfo legend, ChartContext context)
	{
		mRenderer.WriteSeriesData(legend, context);
	}

	internal void FlushUpdates()
	{
		mRenderer.FinishRender();
	}

	/// <summary>
	/// Values are normalized before the factory is called, so the renderer is created against the
	/// stacked and gap-filled data.
	/// </summary>
	internal void InitializeChart()
	{
		ComputeStackedValues();
		mRenderer = ChartRendererFactory.Create(this);
	}

	/// <summary>
	/// Starts from a shallow copy, then clears the state that must not be shared: the holder, the
	/// cached series and the axes, which the copy resolves again on first use. The property bag is
	/// deep-copied, the copy gets its own series list owned by it, and any data labels in the
	/// copied bag are re-owned by the copy with no series. The document reference is kept.
	/// </summary>
	internal virtual ChartGroupBase CloneGroup()
	{
		ChartGroupBase obj = (ChartGroupBase)MemberwiseClone();

		obj.mAxesHolder = null;
		obj.mVisibleSeries = null;
		obj.mPrimarySeries = null;

		if (mProperties != null)
		{
			obj.SetPropertyBag(mProperties.DeepCopy());
		}

		obj.mSeries = new ChartSeriesList(obj);
		foreach (ChartSeries series in obj.GetSeries2())
		{
			series.SetGroup(obj);
		}

		ChartDataLabelCollection tempDataLabels =
			(ChartDataLabelCollection)obj.GetPropertyBag().FindValue(PropertyKey.DataLabels);
		if (tempDataLabels != null)
		{
			tempDataLabels.SetOwner(obj, (ChartSeries)null);
		}

		obj.mPrimaryAxis = null;
		obj.mSecondaryAxis = null;
		obj.mDepthAxis = null;

		return obj;
	}

	/// <summary>
	/// Example: with 4 visible series and a reversed depth axis, order 0 maps to 3 and order 3 maps
	/// to 0.
	/// </summary>
	internal int ReverseIndex(int seriesOrder)
	{
		if (!IsReversed())
		{
			return seriesOrder;
		}
		return GetVisibleSeries().Count - seriesOrder - 1;
	}

	/// <summary>
	/// Only extended kinds keep a data-table entry per series; a negative index is ignored.
	/// </summary>
	internal void RemoveDataPoint(int index)
	{
		if (IsExtendedType() && index >= 0)
			GetChartPart().GetOrCreateDataTable().RemoveAt(index);
	}

	private void RemoveSeries(ChartSeries series)
	{
		RemoveDataPoint(series.GetDataIndex());
		GetContext().Remove(series);
	}

	/// <summary>
	/// True only for exactly one series that has a primary series and either custom points or
	/// varying by point, and never for Waterfall.
	/// </summary>
	internal virtual bool HasSingleSeriesWithPoints()
	{
		if (GetSeries2().GetCount() == 1 && GetPrimarySeries() != null)
		{
			if (GetPrimarySeries().DataPoints.HasCustomPoints() || GetVaryByPoint())
				return GetSeriesType() != ChartSeriesType.Waterfall;
		}
		return false;
	}

	internal ChartAxesHolder GetContext()
	{
		return mAxesHolder;
	}

	/// <summary>
	/// The result is cached only once it resolves; while there is no holder or chart part it
	/// returns null and tries again on the next call.
	/// </summary>
	internal DocumentBase GetDocument()
	{
		if (mDocument == null)
		{
			mDocument = mAxesHolder == null || GetChartPart() == null ? null : GetChartPart().GetShape().Document;
		}
		return mDocument;
	}

	internal void SetDocument(DocumentBase document)
	{
		mDocument = document;
	}

	/// <summary>
	/// Requires SetChartContext to have been called, since it reads through mAxesHolder.
	/// </summary>
	internal ChartContainer GetChartPart()
	{
		return mAxesHolder.GetChartSpace().GetContainer();
	}

	/// <summary>
	/// Picks the first visible series with non-empty category data, otherwise the first visible
	/// series, or null when none are visible. The choice is cached until ResetCaches.
	/// </summary>
	internal ChartSeries GetPrimarySeries()
	{
		if (mPrimarySeries == null)
		{
			mPrimarySeries = GetVisibleSeries().Count == 0 ? null : GetVisibleSeries()[0];
			for (int i = 0; i < GetVisibleSeries().Count; i++)
			{
				if (!GetVisibleSeries()[i].GetCategoryData().IsTabStopEmpty())
				{
					mPrimarySeries = GetVisibleSeries()[i];
					break;
				}
			}
		}
		return mPrimarySeries;
	}

	internal ChartSeriesList GetSeries2()
	{
		if (mSeries == null)
			mSeries = new ChartSeriesList(this);
		return mSeries;
	}

	internal ChartSeriesType GetSeriesType()
	{
		if (mSeriesType == UnsetSeriesType)
			return GetDefaultSeriesType();
		return mSeriesType;
	}

	internal IList<ChartSeries> GetVisibleSeries()
	{
		if (mVisibleSeries == null)
		{
			mVisibleSeries = new List<ChartSeries>();
			foreach (ChartSeries series in GetSeries2())
			{
				if (series.IsVisible())
					mVisibleSeries.Add(series);
			}
		}
		return mVisibleSeries;
	}

	internal void ResetCaches()
	{
		mVisibleSeries = null;
		mPrimarySeries = null;
	}

	internal bool GetVaryByPoint()
	{
		return (bool)GetPropertyBag().GetValue(PropertyKey.VaryByPoint);
	}

	internal void SetVaryByPoint(bool value)
	{
		GetPropertyBag().SetValue(PropertyKey.VaryByPoint, value);
	}

	/// <summary>
	/// When the bag holds no labels, this returns a new collection and does not put it into the
	/// bag.
	/// </summary>
	internal ChartDataLabelCollection GetDataLabels()
	{
		object dataLabels = GetPropertyBag().GetValue(PropertyKey.DataLabels);

		if (dataLabels == null)
		{
			return new ChartDataLabelCollection(this, null);
		}

		return (ChartDataLabelCollection)dataLabels;
	}

	/// <summary>
	/// Gets the property bag of this group.
	/// </summary>
	internal PropertyStore GetPropertyBag()
	{
		// The bag is created on first use with the document known at that moment, which may be
		// null.
		if (mProperties == null)
		{
			mProperties = new PropertyStore(GetDocument());
		}

		return mProperties;
	}

	internal void SetPropertyBag(PropertyStore value)
	{
		mProperties = value;
	}

	/// <summary>
	/// True only for the six listed 3D kinds; IsReversed uses it to decide whether the depth axis
	/// can reverse series order.
	/// </summary>
	internal bool IsCategoryBased()
	{
		switch (GetChartKind())
		{
			case ChartTypeCode.Line3D:
			case ChartTypeCode.Area3D:
			case ChartTypeCode.Pie3D:
			case ChartTypeCode.Bar3D:
			case ChartTypeCode.Column3D:
			case ChartTypeCode.Cone3D:
				return true;
			default:
				return false;
		}
	}

	private bool IsReversed()
	{
		return IsCategoryBased() && GetDepthAxis() != null && GetDepthAxis().ReverseOrder;
	}

	/// <summary>
	/// Extended charts have axes unless the series type is Sunburst, Treemap or RegionMap.
	/// </summary>
	internal bool HasAxes()
	{
		switch (GetChartKind())
		{
			case ChartTypeCode.Line:
			case ChartTypeCode.Line3D:
			case ChartTypeCode.Area:
			case ChartTypeCode.Area3D:
			case ChartTypeCode.Scatter:
			case ChartTypeCode.Bubble:
			case ChartTypeCode.Surface:
			case ChartTypeCode.Bar:
			case ChartTypeCode.Bar3D:
			case ChartTypeCode.Column3D:
			case ChartTypeCode.Cone3D:
			case ChartTypeCode.Surface3D:
				return true;
			case ChartTypeCode.Extended:
				if (GetSeriesType() == ChartSeriesType.Sunburst ||
					GetSeriesType() == ChartSeriesType.Treemap ||
					GetSeriesType() == ChartSeriesType.RegionMap)
					return false;
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Resolved only when this group is also a ChartWorkbookContext; otherwise the field stays null
	/// unless SetPrimaryAxis sets it.
	/// </summary>
	internal ChartAxis GetPrimaryAxis()
	{
		if (mPrimaryAxis == null && HasAxes())
		{
			ChartWorkbookContext context = this as ChartWorkbookContext;
			if (context != null)
				mPrimaryAxis = context.GetCategoryAxis();
		}

		return mPrimaryAxis;
	}

	/// <summary>
	/// Records the axis id under the same key that AdvanceStage writes, keeping the bag and the
	/// field in agreement.
	/// </summary>
	internal void SetPrimaryAxis(ChartAxis value)
	{
		GetPropertyBag().SetValue(PropertyKey.PrimaryAxisId, value.GetAxisId());
		mPrimaryAxis = value;
	}

	internal ChartAxis GetSecondaryAxis()
	{
		if (mSecondaryAxis == null && HasAxes())
		{
			ChartWorkbookContext context = this as ChartWorkbookContext;
			if (context != null)
				mSecondaryAxis = context.GetValueAxis();
		}
		return mSecondaryAxis;
	}

	internal void SetSecondaryAxis(ChartAxis value)
	{
		GetPropertyBag().SetValue(PropertyKey.SecondaryAxisId, value.GetAxisId());
		mSecondaryAxis = value;
	}

	/// <summary>
	/// Resolved only when this group also implements IChartSeries.
	/// </summary>
	internal ChartAxis GetDepthAxis()
	{
		if (mDepthAxis == null && HasAxes())
		{
			IChartSeries chartSeries = this as IChartSeries;
			if (chartSeries != null)
				mDepthAxis = chartSeries.GetSeriesAxis();
		}

		return mDepthAxis;
	}

	/// <summary>
	/// Max number of points in the series of this group.
	/// </summary>
	internal int GetMaxPointCount()
	{
		// Counted once and then reused until ComputeStackedValues resets it. With no series the
		// loop does not run and -1 is returned.
		if (mMaxPointCount < 0)
		{
			foreach (ChartSeries series in GetSeries2())
			{
				mMaxPointCount = System.Math.Max(mMaxPointCount, series.GetPointCount());
			}
		}
		return mMaxPointCount;
	}

	internal bool IsBubbleType()
	{
		return GetChartKind() == ChartTypeCode.Bubble;
	}

	internal bool IsStockType()
	{
		ChartTypeCode kind = GetChartKind();
		if (kind == ChartTypeCode.Pie || kind == ChartTypeCode.Pie3D || kind == ChartTypeCode.Doughnut ||
			kind == ChartTypeCode.OfPie)
			return true;
		return false;
	}

	internal bool IsRadarType()
	{
		return GetChartKind() == ChartTypeCode.Doughnut;
	}

	internal bool IsSurfaceType()
	{
		ChartTypeCode kind = GetChartKind();
		if (kind == ChartTypeCode.Surface || kind == ChartTypeCode.Surface3D)
			return true;
		return false;
	}

	internal bool IsTreemapLike()
	{
		return GetChartKind() == ChartTypeCode.Column3D;
	}

	internal bool IsSunburstType()
	{
		return GetChartKind() == ChartTypeCode.Cone3D;
	}

	internal bool IsRegionMapType()
	{
		return GetChartKind() == ChartTypeCode.Surface3D;
	}

	internal bool IsAreaType()
	{
		return GetChartKind() == ChartTypeCode.Area;
	}

	internal bool IsHistogramLike()
	{
		return GetSeriesType() == ChartSeriesType.Histogram ||
			GetSeriesType() == ChartSeriesType.Waterfall ||
			GetSeriesType() == ChartSeriesType.Funnel;
	}

	internal bool IsBarType()
	{
		ChartTypeCode kind = GetChartKind();
		if (kind == ChartTypeCode.Bar || kind == ChartTypeCode.Bar3D)
			return true;
		return false;
	}

	internal bool IsExtendedType()
	{
		return GetChartKind() == ChartTypeCode.Extended;
	}

	internal bool HasStackedValues()
	{
		return GetPropertyBag().GetFormatKind() == SectionState.PercentStacked;
	}

	internal bool IsStackedOrPercent()
	{
		SectionState kind = GetPropertyBag().GetFormatKind();
		return kind == SectionState.PercentStacked || kind == SectionState.Stacked;
	}

	/// <summary>
	/// The range check relies on the enum order: every kind from Line to Surface3D inclusive is
	/// accepted, while Extended is accepted only for Histogram, Waterfall or Funnel.
	/// </summary>
	internal bool SupportsSeriesType()
	{
		ChartTypeCode kind = GetChartKind();
		if (kind >= ChartTypeCode.Line && kind <= ChartTypeCode.Surface3D)
			return true;
		if (kind == ChartTypeCode.Extended)
			return IsHistogramLike();
		return false;
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the chart is empty when its kind is unsupported,
	/// or when it has no visible series and is neither Waterfall nor Funnel.
	/// </summary>
	internal bool IsEmptyChart()
	{
		return !SupportsSeriesType() ||
			GetVisibleSeries().Count == 0 &&
			GetSeriesType() != ChartSeriesType.Waterfall &&
			GetSeriesType() != ChartSeriesType.Funnel;
	}

	/// <summary>
	/// Removes the series at index from the list, then removes its data-table entry and its entry
	/// in the axes holder.
	/// </summary>
	void IChartBuilder.Select(int index)
	{
		ChartSeries removedSeries = GetSeries2()[index];
		GetSeries2().RemoveAt(index);
		RemoveSeries(removedSeries);
	}

	/// <summary>
	/// After every series is removed and the list is cleared, the visible primary axis is offered
	/// to the holder for removal; if the holder keeps it, the axis is hidden instead.
	/// </summary>
	void IChartBuilder.ClearSelection()
	{
		foreach (ChartSeries series in GetSeries2())
		{
			RemoveSeries(series);
		}
		GetSeries2().Clear();

		if (GetPrimaryAxis() != null && GetPrimaryAxis().IsVisibleAxis() &&
			!GetContext().Remove(GetPrimaryAxis()))
		{
			SetAutoUpdate(false);
		}
	}

	IList<ChartSeries> IChartBuilder.GetSeries()
	{
		return GetSeries2().GetAll();
	}

	/// <summary>
	/// Returns the group itself.
	/// </summary>
	ChartGroupBase IChartBuilder.GetAxis()
	{
		return this;
	}
}
