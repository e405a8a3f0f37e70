/*
 * Adapts a chart shape and keeps the chart's own state next to it: a data source, frame options,
 * text and fill formatting, a theme, a colour scheme, a style model, series collections and named
 * document entries. CloneShape runs the base clone first, then swaps each of these that is set for
 * a copy made by that object's own copy method. Once a style model exists, the Notify methods and
 * RefreshLayout pass changes through a new mkl built over this chart; before that they do nothing.
 * Description, link, title, layout-lock and behind-text settings only apply to top-level shapes.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Themes;
using Font = ZenbeMex.Font;
using Color = System.Drawing.Color;
using ZenbeMex;

internal sealed class ChartContainer : ShapeAdapter, IStyleSource
{
    /// <summary>
    /// Charts built this way are not embedded, so ResolveKind reports CellState2.amrf for them.
    /// </summary>
    internal ChartContainer() : this(false) { }
    /// <summary>
    /// The flag is fixed for the instance's lifetime. It picks the kind ResolveKind returns, and on
    /// its own it makes HasSelectedData true.
    /// </summary>
    internal ChartContainer(bool isEmbeddedChart) { this.isEmbeddedChart = isEmbeddedChart; }

    internal override ShapeAdapter CloneShape(
        bool isCloneChildren,
        INodeObserver observer)
    {
        // The base clone carries the shape-level state. The chart fields below are then replaced
        // by copies, so the clone does not hold this chart's own instances of them.
        ChartContainer c = (ChartContainer)base.CloneShape(isCloneChildren, observer);

        // The copied data source goes through SetDataSource, which binds it to the clone before
        // storing it, so it is not left bound to this chart.
        if (dataSource != null)
        {
            c.SetDataSource(dataSource.ejym());
            c.GetDataSource().ejym(c);
        }

        if (options != null) { c.options = options.esgv(); }
        if (textFormat != null) { c.textFormat = textFormat.afzv(); }
        if (layoutSettings != null) { c.layoutSettings = layoutSettings.Clone(); }
        if (fillFormat != null) { c.fillFormat = fillFormat.Clone(); }
        if (theme != null) { c.theme = theme.fjfe(); }
        if (plotFormat != null) { c.plotFormat = plotFormat.bwwo(); }
        if (colorScheme != null) { c.colorScheme = colorScheme.baga(); }
        if (chartModel != null) { c.chartModel = chartModel.dkbr(); }
        if (dataTable != null) { c.dataTable = dataTable.Copy(); }

        // A new list is filled with a copy of each series collection, so adding to or removing
        // from the clone's list leaves this chart's list unchanged.
        if (this.seriesList != null)
        {
            c.seriesList = new System.Collections.Generic.List<ChartSeriesCollection2>();
            foreach (ChartSeriesCollection2 item in this.seriesList)
                c.seriesList.Add(item.aozr());
        }

        // Each copied entry is stored under the name of the copy, not under the key the entry had
        // here.
        if (this.documentEntries != null)
        {
            c.documentEntries = new StringKeyedDictionary<DocumentEntry>();
            foreach (var item in this.documentEntries.Values())
            {
                DocumentEntry scope = item.Clone();
                c.documentEntries[scope.Name()] = scope;
            }
        }

        return c;
    }

    /// <summary>
    /// A title can be held as an object or as plain text. HasTitle is true when either is set, and
    /// ClearTitle resets both.
    /// </summary>
    private ITextFormatter titleObject;
    private StringKeyedDictionary<DocumentEntry> documentEntries;
    private byte[] rawData;

    #region Chart Properties

    private bool autoSized = true;

    private PageMarginSet plotFormat;

    private ChartContext2 dataSource;

    private bool isHidden;

    private string caption;

    private avr textFormat;

    private FlagSet layoutSettings;
    private bool isAutoScaled;

    /// <summary>
    /// Defaults to 2. SetMaxSeriesCount only lets it change to a value from 1 to 48.
    /// </summary>
    private int maxSeriesCount = 2;
    /// <summary>
    /// int.MinValue means no selection; HasSelectedData only counts indices above zero.
    /// </summary>
    private int selectedIndex = int.MinValue;

    private ChartFrame options;
    private ShapeTextContent fillFormat;

    private readonly bool isEmbeddedChart;
    private string titleText;
    private ZenbeMex.Themes.Theme theme;
    private epe colorScheme;
    private pmv chartModel;

    private ItemRegistry dataTable;

    #endregion

    private System.Collections.Generic.List<ChartSeriesCollection2> seriesList;

    internal void ClearTitle()
    {
        this.SetTitleObject(null);
        this.titleText = null;
    }

    /// <summary>
    /// Picks the series type to style by: the first series of the primary group when that group has
    /// any series, otherwise the group's own type. With no primary group the value stays
    /// (ChartSeriesType)(-1). Finding the primary group goes through the data source, so one must
    /// be set. The style is then applied to all chart elements.
    /// </summary>
    internal void ApplyStyle(ChartStyle style)
    {
        var seriesType = (ChartSeriesType)(-1);
        if (GetPrimarySeries() != null)
        {
            seriesType = GetPrimarySeries().GetSeries2().buot() > 0 ? GetPrimarySeries().GetSeries2()[0].SeriesType : GetPrimarySeries().GetSeriesType();
        }

        this.ApplyStyleForType(style, OfficeChartHelper.ToChartType(seriesType), true);
    }

    /// <summary>
    /// Replaces the style model with one loaded from the owning document, for the id that fnk.bjxd
    /// derives from the chart type and style. The shape's document must be a ZenbeMex.Document, or
    /// the cast throws. Only when applyToElements is set does mkl.curq restyle the existing
    /// elements; otherwise the new model is just stored for later Notify calls to use.
    /// </summary>
    internal void ApplyStyleForType(ChartStyle style, ChartType chartType, bool applyToElements)
    {
        int chartStyleId = fnk.bjxd(chartType, style);

        this.chartModel = dnz.atqv(chartStyleId, (ZenbeMex.Document)this.GetShape().Document);

        if (applyToElements)
        {
            mkl et = new mkl(this);
            et.curq();
        }
    }

    /// <summary>
    /// Each Notify method returns at once while no style model is set, because there is no style to
    /// apply until ApplyStyleForType or SetChartModel stores one. Otherwise it builds a fresh mkl
    /// over this chart and hands it the one part that changed.
    /// </summary>
    internal void NotifySeriesChanged(ChartSeries series)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(series);
        }
    }

    internal void NotifyDataLabelsChanged(ChartDataLabelCollection labels)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(labels);
        }
    }

    internal void NotifyAxisChanged(ChartAxis axis)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(axis);
        }
    }

    internal void NotifyLegendChanged(ChartLegend legend)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(legend);
        }
    }

    internal void NotifyDataTableChanged(ChartDataTable table)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(table);
        }
    }

    internal void NotifyFillChanged(ShapeTextContent fill, ForceFlag flag)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(fill, flag);
        }
    }

    internal void NotifyMarkerChanged(ChartMarker marker, int index)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curq(marker, index);
        }
    }

    /// <summary>
    /// Removal calls mkl.curr, not the curq call used for changes.
    /// </summary>
    internal void NotifyAxisRemoved(ChartAxis axis)
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curr(axis);
        }
    }

    /// <summary>
    /// Uses the same guard as the Notify methods. The parameterless curr call covers the whole
    /// chart, not a single part.
    /// </summary>
    internal void RefreshLayout()
    {
        if (this.chartModel == null)
        {
            return;
        }
        else
        {
            mkl et = new mkl(this);
            et.curr();
        }
    }

    internal override CellState2 ResolveKind()
    {
        if (isEmbeddedChart) return CellState2.amrm;
        return CellState2.amrf;
    }

    #region IStyleSource

    /// <summary>
    /// Every IStyleSource member goes through GetOrCreateOptions. Even reading the style or theme
    /// therefore creates the frame options, which CloneShape will then copy.
    /// </summary>
    public FillFormat2 Style()
    {
        return this.GetOrCreateOptions().esgx();
    }

    public void Apply(FillFormat2 fill)
    {
        this.GetOrCreateOptions().esgw(fill);
    }

    public ShapeLineFormat Theme()
    {
        return this.GetOrCreateOptions().esgy();
    }

    public void Formatting(ShapeLineFormat line)
    {
        this.GetOrCreateOptions().esgw(line);
    }

    /// <summary>
    /// Overlays are not kept: the colour is always null, and setting one does nothing.
    /// </summary>
    OverlayOptions IStyleSource.Color() => null;
    void IStyleSource.Formatting(OverlayOptions overlay) { }

    #endregion

    internal ChartContext2 GetDataSource()
    {
        return dataSource;
    }

    /// <summary>
    /// The source is bound to this chart before the field is set.
    /// </summary>
    internal void SetDataSource(ChartContext2 source)
    {
        source.ejym(this);
        dataSource = source;
    }

    /// <summary>
    /// Both series lookups read through the data source, so they depend on one having been set.
    /// </summary>
    internal System.Collections.Generic.IList<ChartGroupBase> GetSeriesList()
    {
        return dataSource.ejyy().fblp();
    }

    internal ChartGroupBase GetPrimarySeries()
    {
        return dataSource.ejyy().fblr();
    }

    internal bool IsHidden()
    {
        return isHidden;
    }

    internal void SetHidden(bool value)
    {
        isHidden = value;
    }

    internal ITextFormatter GetTitleObject()
    {
        return titleObject;
    }

    internal void SetTitleObject(ITextFormatter value)
    {
        titleObject = value;
    }

    internal string GetTitleText()
    {
        return titleText;
    }

    internal void SetTitleText(string value)
    {
        titleText = value;
    }

    internal bool HasTitle()
    {
        return GetTitleObject() != null || GetTitleText() != null;
    }

    internal string GetCaption()
    {
        return caption;
    }

    internal void SetCaption(string value)
    {
        caption = value;
    }

    internal avr GetTextFormat()
    {
        return textFormat;
    }

    internal void SetTextFormat(avr value)
    {
        textFormat = value;
    }

    internal FlagSet GetLayoutSettings()
    {
        return layoutSettings;
    }

    internal void SetLayoutSettings(FlagSet value)
    {
        layoutSettings = value;
    }

    internal bool IsAutoScaled()
    {
        return isAutoScaled;
    }

    internal void SetAutoScaled(bool value)
    {
        isAutoScaled = value;
    }

    /// <summary>
    /// Created lazily, so a chart that never touches its options keeps the field null, and
    /// CloneShape skips it.
    /// </summary>
    internal ChartFrame GetOrCreateOptions()
    {
        if (options == null) options = new ChartFrame();
        return options;
    }

    internal int GetMaxSeriesCount()
    {
        return maxSeriesCount;
    }

    internal void SetMaxSeriesCount(int value)
    {
        // Values outside 1 to 48 are dropped silently: SetMaxSeriesCount(0) or
        // SetMaxSeriesCount(49) keeps the previous count.
        if (value >= 1 && value <= 48)
            maxSeriesCount = value;
    }

    internal int GetSelectedIndex()
    {
        return selectedIndex;
    }

    internal void SetSelectedIndex(int value)
    {
        selectedIndex = value;
    }

    /// <summary>
    /// Created lazily like the options. SetFillFormat can still store null, and the next call here
    /// replaces that with a new instance.
    /// </summary>
    internal ShapeTextContent GetOrCreateFillFormat()
    {
        if (this.fillFormat == null)
        {
            this.fillFormat = new ShapeTextContent();
        }
        return fillFormat;
    }

    internal void SetFillFormat(ShapeTextContent value)
    {
        fillFormat = value;
    }

    internal byte[] GetRawData()
    {
        return rawData;
    }

    internal void SetRawData(byte[] value)
    {
        rawData = value;
    }

    internal ZenbeMex.Themes.Theme GetTheme()
    {
        return theme;
    }

    internal void SetTheme(ZenbeMex.Themes.Theme value)
    {
        theme = value;
    }

    internal bool IsAutoSized()
    {
        return autoSized;
    }

    internal void SetAutoSized(bool value)
    {
        autoSized = value;
    }

    internal PageMarginSet GetPlotFormat()
    {
        return plotFormat;
    }

    internal void SetPlotFormat(PageMarginSet value)
    {
        plotFormat = value;
    }

    internal epe GetColorScheme()
    {
        return colorScheme;
    }

    internal void SetColorScheme(epe value)
    {
        colorScheme = value;
    }

    internal pmv GetChartModel()
    {
        return chartModel;
    }

    internal void SetChartModel(pmv value)
    {
        chartModel = value;
    }

    internal bool HasSelectedData()
    {
        // With the default int.MinValue, or with 0, no index counts as selected. Only an embedded
        // chart, or an index of 1 or more, gives true.
        return GetSelectedIndex() > 0 || IsEmbeddedChart();
    }

    internal bool HasDocumentProperties()
    {
        // A chart whose shape has no document gives false before the properties are checked.
        var doc = (ZenbeMex.Document)this.GetShape().Document;
        return doc != null && doc.BuiltInDocumentProperties.fhou();
    }

    #region Inherited Properties

    /// <summary>
    /// Description, link target and title are only kept for top-level shapes. On nested chart
    /// shapes the getters return an empty string and the setters do nothing.
    /// </summary>
    public override string GetDescription()
    {
        if (!this.GetShape().IsTopLevel)
            return String.Empty;
        else
            return base.GetDescription();
    }

    public override void SetDescription(string value)
    {
        if (!this.GetShape().IsTopLevel) return;
        base.SetDescription(value);
    }

    public override string GetLinkTarget()
    {
        if (!this.GetShape().IsTopLevel)
            return String.Empty;
        else
            return base.GetLinkTarget();
    }

    public override void SetLinkTarget(string value)
    {
        if (!this.GetShape().IsTopLevel) return;
        base.SetLinkTarget(value);
    }

    public override string GetTitle()
    {
        if (!this.GetShape().IsTopLevel)
            return String.Empty;
        else
            return base.GetTitle();
    }

    public override void SetTitle(string value)
    {
        if (!this.GetShape().IsTopLevel) return;
        base.SetTitle(value);
    }

    internal override bool IsLayoutLocked()
    {
        // Below the top level, layout lock and behind-text read false whatever the base stores,
        // and their setters ignore writes there.
        return this.GetShape().IsTopLevel && base.IsLayoutLocked();
    }

    internal override void SetLayoutLocked(bool value)
    {
        if (!this.GetShape().IsTopLevel) return;
        base.SetLayoutLocked(value);
    }

    internal override bool IsBehindText()
    {
        return this.GetShape().IsTopLevel && base.IsBehindText();
    }

    internal override void SetBehindText(bool value)
    {
        if (!this.GetShape().IsTopLevel) return;
        base.SetBehindText(value);
    }

    #endregion

    internal bool IsEmbeddedChart()
    {
        return isEmbeddedChart;
    }

    /// <summary>
    /// Created lazily, like the series list below, so CloneShape copies these only after something
    /// has created them.
    /// </summary>
    internal ItemRegistry GetOrCreateDataTable()
    {
        if (this.dataTable == null)
        {
            this.dataTable = new ItemRegistry();
        }
        return dataTable;
    }

    internal System.Collections.Generic.IList<ChartSeriesCollection2> GetOrCreateSeriesList()
    {
        if (seriesList == null)
        {
            this.seriesList = new System.Collections.Generic.List<ChartSeriesCollection2>();
        }
        return seriesList;
    }
}
