/*
 * Chart host contract that is also a ChangeObserver and IDisposable. It exposes size, margins,
 * axes, title and legend cells, fill, pages and nested hosts, plus get and set pairs for chart
 * type, style, visibility, 3-D options, rotation and more. Most state is read and written through
 * paired methods such as Width and SetWidth, while the index and row ranges are properties.
 */
using System;
using System.Collections;
using System.Drawing;

[Keep]
internal interface DocumentHost : ChangeObserver, IDisposable
{
    /// <summary>
    /// Index bounds are exposed as read-write properties, unlike the getter and setter method pairs
    /// used for most other state.
    /// </summary>
    [Toggle(true)] int FirstIndex { get; set; }
    [Toggle(true)] int LastIndex { get; set; }

    int Width();
    void SetWidth(int width);
    int Height();
    void SetHeight(int height);
    /// <summary>
    /// One AxisSettings accessor per axis role: primary, secondary, category, value and series;
    /// none of them has a setter here.
    /// </summary>
    AxisSettings PrimaryAxis();
    AxisSettings SecondaryAxis();
    AxisSettings CategoryAxis();
    AxisSettings ValueAxis();
    AxisSettings SeriesAxis();
    ShapeBase Shape();
    ChartType2 ChartType();
    void SetChartType(ChartType2 type);
    IScopeSource Scope();
    GridCell2 TitleCell();
    IDrawStyle DrawStyle();
    ChartFill Fill();
    IPageCollection Pages();
    GridCell2 LegendCell();
    ComponentBase2 Component();
    /// <summary>
    /// InnerScope and OuterScope return the same IScopeSource type as Scope.
    /// </summary>
    IScopeSource InnerScope();
    IScopeSource OuterScope();
    int Style();
    void SetStyle(int style);
    bool IsVisible();
    void SetVisible(bool visible);
    int Gap();
    void SetGap(int gap);
    /// <summary>
    /// Left, Top, Right and Bottom are separate int get and set pairs, not a single rectangle.
    /// </summary>
    int Left();
    void SetLeft(int left);
    int Top();
    void SetTop(int top);
    int Right();
    void SetRight(int right);
    int Bottom();
    void SetBottom(int bottom);
    int Depth();
    void SetDepth(int depth);
    bool IsShadowed();
    void SetShadowed(bool shadowed);
    bool IsRounded();
    void SetRounded(bool rounded);
    bool IsStacked();
    void SetStacked(bool stacked);
    bool IsVaried();
    void SetVaried(bool varied);
    bool IsThreeD();
    void SetThreeD(bool threeD);
    string Name();
    void SetName(string name);
    IHostCollection Entries();
    bool IsLocked();
    void SetLocked(bool locked);

    [Toggle(true)]
    void Refresh();

    /// <summary>
    /// ApplyPalette takes colors, a PaletteMode, a count and a non-generic list of targets.
    /// </summary>
    void ApplyPalette(Color[] colors, PaletteMode mode, int count, IList targets);
    Condition GetCondition();
    void SetCondition(Condition condition);
    RenderOptions5 RenderOptions();
    void SetRenderOptions(RenderOptions5 options);
    [Toggle(true)] int StartRow { get; set; }
    [Toggle(true)] int EndRow { get; set; }

    bool IsAutoScaled();
    void SetAutoScaled(bool autoScaled);
    bool IsPlotVisibleOnly();
    void SetPlotVisibleOnly(bool plotVisibleOnly);
    string Title();
    void SetTitle(string title);
    Legend GetLegend();
    void SetLegend(Legend legend);
    bool HasLegend();
    void SetHasLegend(bool hasLegend);
    bool HasTable();
    void SetHasTable(bool hasTable);
    ChartItem Chart();
    void SetChart(ChartItem chart);
    bool IsPivot();
    void SetPivot(bool pivot);
    Font DefaultFont();

    float Rotation();
    void SetRotation(float rotation);
    float Elevation();
    void SetElevation(float elevation);
    char Separator();
    void SetSeparator(char separator);
}
