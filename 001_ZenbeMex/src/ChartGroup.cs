/*
 * Owns the axes and chart groups of one chart and derives layout from them. Axes are kept in a
 * list and in an id-indexed map, and AddAxis, RemoveAxis and ClearAxes keep the two in step.
 * NormalizeAxes assigns roles to the axes, and the role lookups built on those roles drive
 * AddCategoryAxis and AddValueAxis, which clone a primary axis into a cross-linked secondary one.
 * Two caches, the visible-group list and the flat sorted series list, are built on demand and set
 * back to null when groups or series are reset or the object is copied. ComputeGroupBounds and its
 * scale-factor helpers size square and pie-like groups inside the plot area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.XAttr;

internal sealed partial class ChartGroup : PropertyHolderBase, IChartSeriesHost
{
    /// <summary>
    /// Lazy cache of the non-hidden groups. Null means GetVisibleGroups rebuilds it on the next
    /// call, which is why AddGroup and Copy reset it.
    /// </summary>
    private List<ChartContext> mVisibleGroups;

    private ChartDataTable mDataTable;

    private ChartRichText mShapeFormat;

    private AttributeValue mFormatting;

    [Link]
    private ChartContext2 mContext;

    private ChartErrorBars mLayout;

    private LookupTable2<Extension> mBindings;

    /// <summary>
    /// Lazy flat list of every group's series, sorted with SeriesComparer in GetSeriesList. It is
    /// null until first requested and again after ResetSeriesIndex.
    /// </summary>
    private List<ChartSeries> mAllSeriesCol;

    /// <summary>
    /// Last id handed out by NextAxisId. It starts at 0, so the first generated id is at least 1.
    /// </summary>
    private int mMaxAxisId;

    private List<ChartContext> mGroups = new List<ChartContext>();

    /// <summary>
    /// Maps an axis id to its axis and mirrors mAxes, which keeps insertion order for iteration and
    /// for the role searches.
    /// </summary>
    private IndexedList<ChartAxis> mAxisIdMap = new IndexedList<ChartAxis>();

    private List<ChartAxis> mAxes = new List<ChartAxis>();

    internal ChartGroup(ChartContext2 context)
    {
        mContext = context;
    }

    internal void Warn(WarningType type, string str)
    {
        mContext.Warn(type, str);
    }

    /// <summary>
    /// Binds the axis to this object and registers it in both the list and the id map. The map is
    /// keyed by the id read here, so callers set the id before adding, as AddCategoryAxis and
    /// AddValueAxis do.
    /// </summary>
    internal void AddAxis(ChartAxis axis)
    {
        axis.SetChartGroup(this);
        mAxes.Add(axis);
        mAxisIdMap[axis.GetAxisId()] = axis;
    }

    /// <summary>
    /// When the map yields null for the id nothing changes; otherwise the axis leaves both the map
    /// and the list.
    /// </summary>
    internal void RemoveAxis(int axisId)
    {
        ChartAxis axis = mAxisIdMap[axisId];
        if (axis == null)
            return;

        mAxisIdMap.Remove(axisId);
        mAxes.Remove(axis);
    }

    internal void ClearAxes()
    {
        mAxes.Clear();
        mAxisIdMap.Clear();
    }

    internal void AddGroup(ChartContext group)
    {
        group.SetParent(this);
        mGroups.Add(group);
        // Drops the visible-group cache so the next GetVisibleGroups call includes the new group.
        mVisibleGroups = null;
    }

    internal ChartAxis GetAxisById(int axisId)
    {
        return mAxisIdMap[axisId];
    }

    /// <summary>
    /// Returns the axis with id axIdVal when it already crosses crossAxIdVal. Otherwise it returns
    /// the first axis in mAxes that crosses crossAxIdVal, falling back to the id match. A missing
    /// id returns null without scanning.
    /// </summary>
    internal ChartAxis FindAxis(int crossAxIdVal, int axIdVal)
    {
        ChartAxis axis = GetAxisById(axIdVal);
        if (axis == null || axis.GetCrossAxisId() == crossAxIdVal)
            return axis;

        foreach (ChartAxis cursor in mAxes)
        {
            if (cursor.GetCrossAxisId() == crossAxIdVal)
                return cursor;
        }

        return axis;
    }

    /// <summary>
    /// Returns the second axis with the Category role when one exists. Otherwise it clones the
    /// first Category axis, which must exist, gives it a fresh id, applies secondary-axis defaults,
    /// and crosses it with the secondary value axis if there is one.
    /// </summary>
    internal ChartAxis AddCategoryAxis()
    {
        ChartAxis axis = FindCategoryAxis();
        if (axis != null)
            return axis;

        axis = GetCategoryAxis().CloneAxis();
        axis.SetAxisId(NextAxisId());
        DictionaryHelper.InitSecondaryCategoryAxis(axis, axis.GetProperties());

        ChartAxis valueAxis = FindValueAxis();
        if (valueAxis != null)
            LinkAxes(axis, valueAxis);

        AddAxis(axis);

        return axis;
    }

    /// <summary>
    /// Mirror of AddCategoryAxis for the Value role, crossing the new axis with an existing
    /// secondary category axis.
    /// </summary>
    internal ChartAxis AddValueAxis()
    {
        ChartAxis axis = FindValueAxis();
        if (axis != null)
            return axis;

        axis = GetValueAxis().CloneAxis();
        axis.SetAxisId(NextAxisId());
        DictionaryHelper.InitSecondaryValueAxis(axis, axis.GetProperties());

        ChartAxis categoryAxis = FindCategoryAxis();
        if (categoryAxis != null)
            LinkAxes(categoryAxis, axis);

        AddAxis(axis);

        return axis;
    }

    /// <summary>
    /// MemberwiseClone first shares every reference. Each owned object is then replaced by its
    /// clone, and child groups are re-parented to the copy.
    /// </summary>
    internal ChartGroup Copy()
    {
        ChartGroup copy = (ChartGroup)MemberwiseClone();

        if (mDataTable != null)
            copy.mDataTable = mDataTable.CloneTable();

        if (mShapeFormat != null)
            copy.mShapeFormat = mShapeFormat.Clone();

        if (mFormatting != null)
            copy.mFormatting = mFormatting.Clone();

        if (mGroups != null)
        {
            List<ChartContext> groupCol = new List<ChartContext>();
            foreach (ChartContext group in mGroups)
            {
                ChartContext copyGroup = group.Clone();
                copyGroup.SetParent(copy);
                groupCol.Add(copyGroup);
            }
                
            copy.mGroups = groupCol;
        }

        if (mLayout != null)
            copy.mLayout = mLayout.Clone();

        copy.mBindings = CopyProperties(mBindings);

        // Axes are re-registered through AddAxis so that the copy's list and map hold the cloned
        // axes. Each owner group is mapped by its position: an axis owned by mGroups[1] gets
        // copy.mGroups[1], and an owner not in the list becomes null.
        copy.mAxes = new List<ChartAxis>(mAxes.Count);
        copy.mAxisIdMap = new IndexedList<ChartAxis>();
        foreach (ChartAxis axis in mAxes)
        {
            ChartAxis copyAxis = axis.CloneAxis();
            copy.AddAxis(copyAxis);
                
            int groupPos = mGroups.IndexOf(axis.GetOwnerGroup());
            copyAxis.SetOwnerGroup(groupPos < 0 ? null : copy.mGroups[groupPos]);
        }

        copy.TabStops(CloneProperties());

        // Both caches are cleared because they would still hold the original's groups and series.
        copy.mAllSeriesCol = null;
        copy.mVisibleGroups = null;
        
        return copy;
    }

    /// <summary>
    /// A square group gets a side of two thirds of the smaller plot dimension, so a 300 by 600 area
    /// gives 200 by 200 at the same origin. A pie-like group shrinks the area by how far 3-D
    /// rotation pushes its labels out. Any other group gets the plot area unchanged.
    /// </summary>
    internal RectangleF ComputeGroupBounds(ChartContext group,
                                           RectangleF plotArea,
                                           ChartContext4 frameContext,
                                           bool hasManySeries)
    {
        if (group.IsSquare())
        {
            float minSize = Math.Min(plotArea.Width, plotArea.Height) * 2f / 3f;
            return new RectangleF(plotArea.X, plotArea.Y, minSize, minSize);
        }
        
        if (group.IsPieLike())
        {
            // Size per column is the plot width when hasManySeries, otherwise the height, divided
            // by the column count, plus twice the frame thickness.
            float labelSize = (hasManySeries ? plotArea.Width : plotArea.Height) / group.GetColumnCount();
            labelSize += 2f * frameContext.GetFrame().FrameThickness;
            float labelRadius = AxisLayoutHelper.ComputeLabelRadius(group, labelSize, mContext.GetView().GetPerspective());
            
            // Vertical and horizontal label offsets are the label radius scaled by the sine of the
            // Y and X rotation angles.
            float labelVert = labelRadius * (float)Math.Sin(MathUtil.ToRadians(mContext.GetView().GetRotationY()));
            float labelHoriz = labelRadius * (float)Math.Sin(MathUtil.ToRadians(mContext.GetView().GetRotationX()));
            Phase phase = group.GetAxisBindings().GetPhase();

            // Without inside-end labels, the offsets are multiplied by the series count, minus one
            // when the group is stacked or percent-stacked. For example, 4 stacked series multiply
            // both offsets by 3. A doughnut with the default phase keeps its offsets as they are.
            if (!group.HasInsideEndLabels())
            {
                if (group.GetKind() != OpaqueKind.Doughnut || phase != Phase.Default)
                {
                    int seriesCount = group.GetSeriesCollection().GetCount();
                    int reduction;
                    if (!group.IsStacked() && !group.IsPercentStacked())
                        reduction = 0;
                    else
                        reduction = 1;

                    int numSeries = seriesCount - reduction;
                    labelVert *= numSeries;
                    labelHoriz *= numSeries;
                }
            }

            // Height shrinks by aspect = H / (H + |labelHoriz|) and then by the scale factor; H
            // 300 and labelHoriz 100 give aspect 0.75. Width shrinks the same way using labelVert.
            float aspect = plotArea.Height / (plotArea.Height + Math.Abs(labelHoriz));
            float reqdHeight = plotArea.Height * aspect * ComputeScaleFactor(group, aspect);
            float reqdWidth = plotArea.Width * (plotArea.Width / (plotArea.Width + Math.Abs(labelVert)));

            return new RectangleF(plotArea.X, plotArea.Y, reqdWidth, reqdHeight);
        }

        return plotArea;
    }

    /// <summary>
    /// Id and order are each one more than the current maximum across all groups. Both maxima start
    /// at -1, so the first series gets 0. The series joins the cached flat list only if that list
    /// exists, without re-sorting, and it always joins its own group's collection.
    /// </summary>
    internal void AddSeries(ChartSeries series)
    {
        series.SetSeriesId(MaxSeriesId() + 1);
        series.SetSeriesOrder(MaxSeriesOrder() + 1);

        if (mAllSeriesCol != null)
            mAllSeriesCol.Add(series);

        series.GetGroup().GetSeriesCollection().Add(series);
    }

    /// <summary>
    /// Only the flat cache is changed; the series stays in its group's collection.
    /// </summary>
    internal void RemoveSeries(ChartSeries series)
    {
        if (mAllSeriesCol != null)
            mAllSeriesCol.Remove(series);
    }

    /// <summary>
    /// Each axis referenced by a group's bindings first receives the role of that binding, and a
    /// role that is already set is never overridden. Any axis still without a role becomes Category
    /// when it crosses at Default or AutoZero, and Value otherwise.
    /// </summary>
    internal void NormalizeAxes()
    {
        foreach (ChartContext group in mGroups)
        {
            if (group.GetAxisBindings().HasAxis(AttributeKind.Category))
            {
                int catAxId = (int)group.GetAxisBindings().GetAxisId(AttributeKind.Category);
                ChartAxis axCat = GetAxisById(catAxId);
                if (axCat != null && axCat.GetAxisRole() == AxisRole.None)
                    axCat.SetAxisRole(AxisRole.Category);
            }
            
            if (group.GetAxisBindings().HasAxis(AttributeKind.Value))
            {
                int valAxId = (int)group.GetAxisBindings().GetAxisId(AttributeKind.Value);
                ChartAxis axVal = GetAxisById(valAxId);
                if (axVal != null && axVal.GetAxisRole() == AxisRole.None)
                    axVal.SetAxisRole(AxisRole.Value);
            }
            
            if (group.GetAxisBindings().HasAxis(AttributeKind.Series))
            {
                int axisId = (int)group.GetAxisBindings().GetAxisId(AttributeKind.Series);
                ChartAxis axis = GetAxisById(axisId);
                if (axis != null && axis.GetAxisRole() == AxisRole.None)
                    axis.SetAxisRole(AxisRole.Series);
            }
        }
        
        foreach (ChartAxis axis in GetAxes())
        {
            if (axis.GetAxisRole() == AxisRole.None)
                axis.SetAxisRole(axis.GetCrossesKind() == AxisKind.Default || axis.GetCrossesKind() == AxisKind.AutoZero ? AxisRole.Category : AxisRole.Value);
        }
    }

    /// <summary>
    /// True when some group whose primary axis is this axis has at least one series; the group's
    /// hidden state is not checked here.
    /// </summary>
    internal bool HasVisibleSeriesOn(ChartAxis axis)
    {
        foreach (ChartContext group in GetGroups())
        {
            if (group.HasPrimaryAxis() && group.GetPrimaryAxis() == axis && group.GetSeriesCollection().GetCount() > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// numSeries is the largest level count among the series of a non-hidden group, and 0 for a
    /// hidden or empty group. A value of exactly 1 returns 1 / (2 * aspect), for example 0.667 for
    /// aspect 0.75. Otherwise the factor stays 1 unless the group has a crossing axis and is not
    /// percent-stacked.
    /// </summary>
    private float ComputeScaleFactor(ChartContext group, float aspect)
    {
        float scaleFactor = 1f;

        int numSeries = 0;
        if (!group.IsHidden())
        {
            foreach (ChartSeries curSeries in group.GetSeriesCollection())
            {
                if (numSeries < curSeries.GetLevelCount())
                    numSeries = curSeries.GetLevelCount();
            }
        }

        if (numSeries == 1)
            return 1f / (2f * aspect);

        if (((AxisHost)group).GetCrossingAxis() != null && !group.IsPercentStacked())
        {
            scaleFactor = group.GetKind() == OpaqueKind.Pie
                          ? ComputePieScaleFactor(group, aspect)
                          : ComputeScaleFactor(group, aspect, scaleFactor);
        }

        return scaleFactor;
    }

    /// <summary>
    /// With no X rotation, the incoming factor is returned unchanged. Otherwise a fixed pair is
    /// chosen by series count, and within it a value is chosen by whether aspect is below the
    /// threshold.
    /// </summary>
    private float ComputeScaleFactor(ChartContext group, float aspect, float scaleFactor)
    {
        if (mContext.GetView().GetRotationX() != 0)
        {
            if (group.GetSeriesCollection().GetCount() == 1)
            {
                // One series.
                scaleFactor = aspect < 0.85 ? 0.67f : 0.49f;
            }
            else
            {
                // Multiple series.
                scaleFactor = aspect < 0.84 ? 0.86f : 0.55f;
            }
        }

        return scaleFactor;
    }

    /// <summary>
    /// Uses the same threshold choice as the rotated case, but regardless of rotation. For example,
    /// one series with aspect 0.9 gives 0.45.
    /// </summary>
    private static float ComputePieScaleFactor(ChartContext group, float aspect)
    {
        float scaleFactor;
        
        if (group.GetSeriesCollection().GetCount() == 1)
        {
            // One series.
            scaleFactor = aspect < 0.85 ? 0.67f : 0.45f;
        }
        else
        {
            // Multiple series.
            scaleFactor = aspect < 0.83 ? 0.85f : 0.55f;
        }

        return scaleFactor;
    }

    /// <summary>
    /// Returns the smallest id above mMaxAxisId that no axis in mAxes uses, and records it. With
    /// mMaxAxisId 0 and axes holding ids 1 and 2, it returns 3. Ids below the stored maximum are
    /// never handed out again.
    /// </summary>
    private int NextAxisId()
    {
        int axId = mMaxAxisId;
        bool forward;
        do
        {
            forward = false;
            axId++;

            foreach (ChartAxis cursor in mAxes)
            {
                if (cursor.GetAxisId() == axId)
                {
                    forward = true;
                    break;
                }
            }
        }
        while (forward);

        mMaxAxisId = axId;
        
        return axId;
    }

    /// <summary>
    /// Sets the cross id and the cross reference in both directions, so both axes must already have
    /// their ids.
    /// </summary>
    private static void LinkAxes(ChartAxis axis, ChartAxis otherAxis)
    {
        axis.SetCrossAxisId(otherAxis.GetAxisId());
        axis.SetCrossAxis(otherAxis);
        otherAxis.SetCrossAxisId(axis.GetAxisId());
        otherAxis.SetCrossAxis(axis);
    }

    /// <summary>
    /// Walks the axes in list order. With second false it returns the first axis having the role;
    /// with second true it skips that axis and returns the next. FindCategoryAxis and FindValueAxis
    /// therefore return null when only one such axis exists.
    /// </summary>
    private ChartAxis FindAxisByRole(AxisRole role, bool second)
    {
        bool isFirst = true;

        foreach (ChartAxis cursor in GetAxes())
        {
            if (cursor.GetAxisRole() == role)
            {
                if (!second || !isFirst)
                    return cursor;

                isFirst = false;
            }
        }

        return null;
    }
        
    /// <summary>
    /// True only for exactly one group whose colors vary by point.
    /// </summary>
    internal bool IsSingleGroup()
    {
        return GetGroups().Count == 1 && GetFirstGroup().IsVaryColors();
    }

    internal IList<ChartContext> GetGroups()
    {
        return mGroups;
    }
    
    /// <summary>
    /// Built once from GetGroups with hidden groups filtered out. A later change to a group's
    /// hidden state shows up only after the cache is reset to null.
    /// </summary>
    internal IList<ChartContext> GetVisibleGroups()
    {
        if (mVisibleGroups == null)
        {
            mVisibleGroups = new List<ChartContext>();
            foreach (ChartContext group in GetGroups())
            {
                if (!group.IsHidden())
                    mVisibleGroups.Add(group);
            }
        }
        
        return mVisibleGroups;
    }

    internal ChartContext GetFirstGroup()
    {
        if (GetGroups().Count > 0)
            return GetGroups()[0];

        return null;
    }

    internal ChartContext2 GetContext()
    {
        return mContext;
    }

    /// <summary>
    /// Also re-points the data table's owner to the new context's owner.
    /// </summary>
    internal void SetContext(ChartContext2 context)
    {
        mContext = context;
        
        if (mDataTable != null)
            mDataTable.SetOwner(context.GetOwner());
    }
    
    internal IList<ChartAxis> GetAxes()
    {
        return mAxes;
    }

    internal ChartDataTable GetDataTable()
    {
        return mDataTable;
    }
    
    internal void SetDataTable(ChartDataTable dataTable)
    {
        mDataTable = dataTable;
    }

    internal ChartRichText GetShapeFormat()
    {
        return mShapeFormat;
    }
    
    internal void SetShapeFormat(ChartRichText shapeFormat)
    {
        mShapeFormat = shapeFormat;
    }

    /// <summary>
    /// Created on first access, so this never returns null.
    /// </summary>
    internal AttributeValue GetFormatting()
    {
        if (mFormatting == null)
            mFormatting = new AttributeValue();

        return mFormatting;
    }

    /// <summary>
    /// True only when a first group exists and that first group is percent-stacked.
    /// </summary>
    internal bool LastGroupHasFlag()
    {
        return GetFirstGroup() != null && GetFirstGroup().IsPercentStacked();
    }

    /// <summary>
    /// Hidden groups and scatter groups never count, even when they have data points.
    /// </summary>
    internal bool HasNonEmptyGroup()
    {
        foreach (ChartContext group in GetGroups())
        {
            if (!group.IsHidden() && group.HasDataPoints() && group.GetKind() != OpaqueKind.Scatter)
                return true;
        }

        return false;
    }

    internal bool HasAxes()
    {
        return mAxes.Count > 0;
    }

    internal ChartAxis GetCategoryAxis()
    {
        return FindAxisByRole(AxisRole.Category, false);
    }

    internal ChartAxis GetValueAxis()
    {
        return FindAxisByRole(AxisRole.Value, false);
    }

    internal ChartAxis GetSeriesAxis()
    {
        return FindAxisByRole(AxisRole.Series, false);
    }

    internal ChartAxis FindCategoryAxis()
    {
        return FindAxisByRole(AxisRole.Category, true);
    }

    internal ChartAxis FindValueAxis()
    {
        return FindAxisByRole(AxisRole.Value, true);
    }

    internal ChartErrorBars GetLayout()
    {
        return mLayout;
    }

    internal void SetLayout(ChartErrorBars layout)
    {
        mLayout = layout;
    }

    internal LookupTable2<Extension> GetBindings()
    {
        return mBindings;
    }

    internal void SetBindings(LookupTable2<Extension> bindings)
    {
        mBindings = bindings;
    }

    private int MaxSeriesId()
    {
        int maxSeriesId = -1;
        foreach (ChartContext group in GetGroups())
        {
            foreach (ChartSeries curSeries in group.GetSeriesCollection())
            {
                if (maxSeriesId < curSeries.GetSeriesId())
                    maxSeriesId = curSeries.GetSeriesId();
            }
        }
        return maxSeriesId;
    }

    private int MaxSeriesOrder()
    {
        int maxSeriesOrder = -1;
        foreach (ChartContext group in GetGroups())
        {
            foreach (ChartSeries curSeries in group.GetSeriesCollection())
            {
                if (maxSeriesOrder < curSeries.GetSeriesOrder())
                    maxSeriesOrder = curSeries.GetSeriesOrder();
            }
        }
        return maxSeriesOrder;
    }

    /// <summary>
    /// True when a shape format is set and its kind is Default.
    /// </summary>
    internal bool HasDefaultShape()
    {
        return GetShapeFormat() != null && GetShapeFormat().GetKind() == CsvKind.Default;
    }

    #region IChartSeriesHost

    /// <summary>
    /// Removes the series at the given index of the flat sorted list, both from that list and from
    /// its group's collection. GetSeriesList runs first, so the cache exists before RemoveAt, and
    /// the index must be valid for it.
    /// </summary>
    void IChartSeriesHost.SetSeriesIndex(int seriesNum)
    {
        ChartSeries series = ((IChartSeriesHost)this).GetSeriesList()[seriesNum];
        mAllSeriesCol.RemoveAt(seriesNum);
        series.GetGroup().GetSeriesCollection().Remove(series);
    }

    /// <summary>
    /// Discards the flat list, the part builder's cache when there is one, and every group's
    /// series, then marks each group as not initialized.
    /// </summary>
    void IChartSeriesHost.ResetSeriesIndex()
    {
        mAllSeriesCol = null;
            
        ChartPartBuilder partBuilder = mContext.GetPartBuilder();
        if (partBuilder.HasCache())
            partBuilder.GetCache().Clear();
            
        foreach (ChartContext group in GetGroups())
        {
            group.GetSeriesCollection().Clear();
            group.SetInitialized(false);
        }
    }

    /// <summary>
    /// Concatenates the series of all groups in group order and sorts them with SeriesComparer. The
    /// same cached list is returned until it is reset.
    /// </summary>
    IList<ChartSeries> IChartSeriesHost.GetSeriesList()
    {
        if (mAllSeriesCol == null)
        {
            mAllSeriesCol = new List<ChartSeries>();
            foreach (ChartContext group in mGroups)
                mAllSeriesCol.AddRange(group.GetSeriesCollection());

            mAllSeriesCol.Sort(new SeriesComparer());
        }

        return mAllSeriesCol;
    }

    /// <summary>
    /// The first group supplies the series options, or null when there are no groups.
    /// </summary>
    ChartContext IChartSeriesHost.GetSeriesOptions()
    {
        return GetFirstGroup();
    }

    #endregion

    private sealed partial class SeriesComparer : IComparer<ChartSeries>
    {
        public SeriesComparer()
        {
        }
    }
}
