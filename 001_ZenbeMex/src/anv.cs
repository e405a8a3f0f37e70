/*
 * Groups several unrelated internal types. A line-chart renderer draws each series as a 2D path or
 * as 3D faces, then adds markers, drop lines, high-low lines, up/down bars and labels. A document
 * visitor renumbers style ids above 14 into a dense run from 15 and rewrites every stored
 * reference. A table-cell block parser splits on '|' and reads column alignment from separator
 * rows. A curve context sets its coefficients and packs point coordinates into flat lookup tables.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Lists;
internal sealed class LineSeriesRenderer:ChartRendererBase{
/// <summary>
/// Holds the same object passed to the base constructor, cast once so line-specific queries need no
/// cast at each use; the cast throws if the group does not implement the interface.
/// </summary>
private readonly ILineChartGroup lineGroup;
public LineSeriesRenderer(ChartGroup group):base(group){lineGroup=(ILineChartGroup)group;}
    /// <summary>
    /// Order matters: colours are sized first and axes drawn next, so series paint over the axes.
    /// Series follow the group's draw order, then drop lines, high-low lines and up/down bars.
    /// Labels come last so they sit on top.
    /// </summary>
    protected override void DrawSeries(IShapePath path,RenderOptions options){
        // Sizing the colour list to the series count before any series is drawn gives each series
        // index a colour entry.
        options.GetTheme().GetStyleSheet().GetSeriesColors(). SetCount(path.GetSeriesCount());
        GetAxisRenderer(). Draw(path,options);
        for (int i=0;i<lineGroup.GetSeries().Count;i++){
            // The loop counter is the drawing position; the group maps it to the index of the
            // stored series to draw.
            int seriesIndex=lineGroup.GetSeriesOrder(i);
            ChartSeries series=lineGroup.GetSeries()[seriesIndex];
            PointF[] points=path.GetSeriesPoints(series);
            if (lineGroup.Is3D()){
                this.Draw3DSeries(path,series,points,i,options);
                continue;
            }
            else {
                // Each 2D series gets its own element group, made current so that AddSeriesPath,
                // which adds to the current group, fills it until EndGroup closes it.
                options.SetCurrentGroup(options.BeginGroup(ChartElementKind.Line2DChartSeries));
                int[] gaps=path.GetGapIndices(series);
                this.Draw2DSeries(series,points,gaps,options);
                options.EndGroup();
                continue;
            }
        }
        if (lineGroup.HasDropLines()){
            DrawDropLines(path,options);
        }
        if (lineGroup.HasHighLowLines()){
            DrawHighLowLines(path,options);
        }
        // Up/down bars are drawn only in 2D, even when they are set visible.
        if (lineGroup.GetUpDownBars()!=null&&lineGroup.GetUpDownBars(). IsVisible()&&!lineGroup.Is3D()){
            this.DrawUpDownBars(path,options);
        }
        ChartRenderUtil.DrawLabels((ChartGroup)lineGroup,path,options);
    }
    /// <summary>
    /// 3D points use the overload without marker flags. A 2D point is marked when the whole group
    /// shows markers or the point itself does.
    /// </summary>
    protected override DataPointResult CreateDataPointResult(int index,ChartDataPoint point,SeriesPointArgs args,RenderOptions options){
        if (lineGroup.Is3D()){
            return DataPointFactory.Create(index,point,args. GetPosition(),args.GetBounds(),options);
        }
        return DataPointFactory.Create(true,lineGroup.HasMarkers()||point.IsMarkerVisible(),index,point,args.GetPosition(),args. GetBounds(),options);
    }
    /// <summary>
    /// Pairs the first and last ordered series index by index: each bar runs from the first series'
    /// point to the last series' point. Fewer than two ordered series leaves nothing to pair.
    /// </summary>
    private void DrawUpDownBars(IShapePath path,RenderOptions options){
        if (lineGroup.GetOrderedSeries(). GetCount()<=1){
            return;
        }
        int i;
        ChartSeries firstSeries=lineGroup.GetOrderedSeries()[0];
        ChartSeries lastSeries=lineGroup.GetOrderedSeries()[lineGroup.GetOrderedSeries() .GetCount()-1];
        DataPoint firstValue,firstCategory,lastValue,lastCategory;
        float barWidth=path.GetBarWidth(1,lineGroup.GetUpDownBars().GetGapWidth(),0);
        // The loop bound is the first series' point count, and each index is read from both
        // series.
        for (i=0;i<firstSeries.GetPointCount();i++){
            firstValue=firstSeries.GetValues().Get(i);
            firstCategory=firstSeries.GetCategories().Get(i);
            lastValue=lastSeries.GetValues().Get(i);
            lastCategory=lastSeries.GetCategories().Get(i);
            // An index is skipped if any of the four values is empty, so no bar reaches a missing
            // point.
            if (! DataPoint.IsEmpty(firstValue)&&!DataPoint.IsEmpty(firstCategory)&&!DataPoint.IsEmpty(lastValue)&&!DataPoint.IsEmpty(lastCategory)){
                PointF start=path. ToPoint(firstValue.GetValue(),firstCategory.GetValue());
                PointF end=path.ToPoint(lastValue. GetValue(),lastCategory.GetValue());
                UpDownBarRenderer.Draw(start,end,barWidth,lineGroup.GetUpDownBars(),options);
            }
        }
    }
    /// <summary>
    /// The projection uses the drawing position and gap depth. The faces group is inserted at
    /// position 0 of a new 3D element group, and the projected points are recorded for later hit
    /// data.
    /// </summary>
    private void Draw3DSeries(IShapePath path,ChartSeries series,PointF[] points,int index,RenderOptions options){
        Line3DProjection projection=new Line3DProjection(path,series,options,index,this.GetGapDepth());
        GradientBrush group=new GradientBrush(null);
        options.BeginGroup(ChartElementKind. Line3DChartSeries). Insert(0,group);
        AddSeriesFaces(projection,points,group);
        PointF origin;
        if (lineGroup.HasDropLines()){
            // The origin is projected only when drop lines need it.
            origin=projection.Project(path. GetOrigin());
            this.AddDropLines(projection.Project(points),origin,options,group);
        }
        PointF[] projected=projection.Project(points);
        SeriesPoints[] seriesPoints=SeriesPoints.Create(GetChartKind(),series,projected);
        this. AddSeriesPoints(seriesPoints);
    }
    /// <summary>
    /// Builds one quad per pair of neighbouring points, ordered back[i], front[i], front[i+1],
    /// back[i+1]. Three points give two faces; zero or one point gives none.
    /// </summary>
    private static void AddSeriesFaces(Line3DProjection projection,PointF[] points,GradientBrush group){
        PointF[] front=projection.Project(points);
        // Back points are derived from the already projected front points, not from the raw
        // points.
        PointF[] back=projection.ProjectBack(front);
        float[] depths=Line3DProjection.GetDepths(points);
        for (int i=0;i<points.Length-1;i++){
            PointF[] face=new PointF[]{back[i],front[i],front[i+1],back[i+1]};
            projection.AddFace(face,false,i,depths[i],group);
        }
    }
    /// <summary>
    /// Smoothing applies if either the group or the series asks for it. The points are split at gap
    /// indices so a gap breaks the line, while markers are drawn over the full point list
    /// afterwards.
    /// </summary>
    private void Draw2DSeries(ChartSeries series,PointF[] points,int[] gaps,RenderOptions options){
    bool smooth=lineGroup.IsSmooth()||series.Smooth;
    foreach (PointF[] segment in ChartGeometry.SplitAtGaps(points, gaps)){
        // Passing false for uniformFormat selects the segmented path, so per-point formats can
        // restyle parts of the line.
        AddSeriesPath(segment,false,options,series,false,smooth);
    }
    this.DrawMarkers(series,points,options);
    {
        SeriesPoints[] seriesPoints=SeriesPoints.Create(GetChartKind(), series, points);
        this.AddSeriesPoints(seriesPoints);
    }
}
/// <summary>
/// The marker template is built once per series. Under auto sizing, an explicit size is computed
/// first and the auto mode is restored after drawing. points[i] is paired with series point i.
/// </summary>
internal void DrawMarkers(ChartSeries series,PointF[] points,RenderOptions options){
        Drawable markerTemplate=ChartGeometry.CreateMarkerTemplate(options,series);
bool autoSize = series.Marker.IsAutoSize();
        if (autoSize){
            UpdateMarkerSize(series,options);
        }
        for (int i=0;i<points.Length;i++){
        DataPoint point=series.GetPoint(i);
            if (!DataPoint.IsEmpty(point)){
            // The category is looked up by the point's own stored index, not by the loop position.
            DataPoint category=series.GetCategories().Get(point.GetIndex());
                if (!this.IsPointHidden(category,point)){
                    int pointIndex=series.GetPointIndex(point);
                    ChartDataPoint dataPoint=series.GetDataPoint(pointIndex);
                    MarkerRenderer.Draw(points[i], dataPoint.Marker, series.GetIndex(),options,markerTemplate);
                }
            }
        }
        if (autoSize){
            // UpdateMarkerSize overwrote the size, so the mode is set back to auto for the next
            // render.
            series.Marker.GetSizeInfo().SetMode(MarkerSizeMode.Auto);
        }
    }
    /// <summary>
    /// Default symbols scale with the line width: size = 2 * width + 3, truncated. For example,
    /// width 2.25 gives 7.5, which becomes 7. Width comes from an explicit outline width if set,
    /// else from the theme's series style converted to points. Other symbols get 5.
    /// </summary>
    private static void UpdateMarkerSize(ChartSeries series,RenderOptions options){
        if (series.Marker.Symbol==MarkerSymbol.Default){
            LineFormat2 line=series.GetFormat().GetOutline().GetLine();
            double width=line!= null&&line.HasWidth()?line.GetWidth():PointConverter.ToPoints((double) options.GetTheme().GetStyleSheet().GetSeriesStyle(series.GetIndex()).GetLineWidth());
            series.Marker.Size=(int)(2* width+3);
        }
        else {
            series.Marker.Size=5;
        }
    }
    /// <summary>
    /// A marker is hidden when its category is empty or has no value, or when the value or category
    /// lies outside its axis range.
    /// </summary>
    private bool IsPointHidden(DataPoint category,DataPoint point){
        if (DataPoint.IsEmpty(category)||!category.HasValue()){
            return true;
        }
        if (ChartGeometry.IsOutOfRange(lineGroup.GetValueAxis(),point.GetValue())){
            return true;
        }
        if (ChartGeometry.IsOutOfRange(lineGroup.GetCategoryAxis(),category.GetValue())){
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fewer than two points draws nothing. The shape is added to the options' current group, so
    /// callers must make the right group current first.
    /// </summary>
    internal static void AddSeriesPath(PointF[] points,bool closed,RenderOptions options,ChartSeries series,bool uniformFormat,bool smooth){
        if (points. Length<=1){
            return;
        }
        GradientBrush shape=CreateSeriesPath(points,closed,options,series,uniformFormat,smooth);
        if (!options.GetClipRect().IsEmpty) {
            shape. SetClip(PathGroup.FromRect(options.GetClipRect()));
        }
        options.GetCurrentGroup().Add(shape);
    }
    private static GradientBrush CreateSeriesPath(PointF[] points,bool closed,RenderOptions options,ChartSeries series,bool uniformFormat,bool smooth){
    if (!uniformFormat){
        return CreateSegmentedPath(points,options,series,smooth);
    }
    return CreateUniformPath(points,closed,options,series,smooth);
    }
    private static GradientBrush CreateSegmentedPath(PointF[] points,RenderOptions options,ChartSeries series,bool smooth){
        GradientBrush group=new GradientBrush(null);
        // Points closer than 12700 units to the last kept point are dropped unless their data
        // point changes.
        Deferred<PointF> thinned=ThinPoints(points,series,12700f);
        if (smooth || series.Smooth){
            AddSmoothSegments(series,thinned,group,options);
        }
        else {
            AddStraightSegments(series,thinned,group,options);
        }
        return group;
    }
    /// <summary>
    /// Always keeps the first and last point. It keeps any other point whose data point instance
    /// differs from the last kept one, or that lies farther than minDistance from it. Results are
    /// keyed by original index, which GetPointIndex relies on. The list must not be empty, since
    /// points[0] is read unguarded.
    /// </summary>
    private static Deferred<PointF> ThinPoints(PointF[] points,ChartSeries series,float minDistance){
        int i;
        Deferred<PointF> result=new Deferred<PointF>();
        PointF lastPoint;
        ChartDataPoint lastDataPoint=series.GetDataPoint(0);
        lastPoint=points[0];
        ChartDataPoint dataPoint;
        PointF endPoint=points[points.Length-1];
        result[0]=lastPoint;
        result[points.Length-1]=endPoint;
        for (i=1;i<points.Length;i++){
            float distance=GeometryUtil.Distance(lastPoint,points[i]);
            dataPoint=series.GetDataPoint(i);
            // Data points are compared by reference, so a different ChartDataPoint instance forces
            // the point to be kept even when it is close.
            if ((object)dataPoint!=(object)lastDataPoint ||distance>minDistance){
                result[i]=points[i];
                lastDataPoint=dataPoint;
                lastPoint=points[i];
            }
        }
        return result;
    }
    /// <summary>
    /// Copies the kept values in stored order; the original-index keys are dropped.
    /// </summary>
    private static PointF[] ToArray(Deferred<PointF> points){
        PointF[] result=new PointF[points.GetCount()];
        for (int i=0;i<points.GetCount();i++){
            result[i]=points.GetValueAt(i);
        }
        return result;
    }
    /// <summary>
    /// Points gather into a segment until the data point changes or the last point is reached. The
    /// segment is then emitted, styled by the previous data point, and restarted at the current
    /// point so neighbouring segments share a joint. For data points A, A, B, points 0 to 2 form
    /// one A-styled segment, and a new one starts at point 2.
    /// </summary>
    private static void AddStraightSegments(ChartSeries series,Deferred<PointF> points,GradientBrush group,RenderOptions options){
        int i;
        ChartDataPoint lastDataPoint=null;
        PathBuilder2 segment=new PathBuilder2();
        for (i=0;i<points.GetCount();i++){
            ChartDataPoint dataPoint;
            PointF point;
            int pointIndex=GetPointIndex(i,points);
            dataPoint=series.GetDataPoint(pointIndex);
            if (i==0){
                lastDataPoint=dataPoint;
            }
            point=points.GetValueAt(i);
            segment. Add(point);
            if ((object)dataPoint!=(object)lastDataPoint||i==points.GetCount()-1){
                // With a single kept point, i is 0 at the end, so nothing is emitted.
                if (i>0) {
                    AddSegment(group,series,lastDataPoint,options,segment);
                    segment. Clear();
                    segment. Add(point);
                }
            }
            lastDataPoint=dataPoint;
        }
    }
    private static void AddSegment(GradientBrush group,ChartSeries series,ChartDataPoint dataPoint,RenderOptions options,PathBuilder2 segment){
        // The segment is clipped to the plot area before the shape is built, so far-off points do
        // not produce huge paths.
        Shape2 shape=Shape2.FromPath(ClipToPlot(segment,options),true,false);
        IndexedCollection styles=options.GetTheme().GetStyleSheet();
        ChartGeometry.ApplyFormat(shape, group,dataPoint, (ColorStyleBase)styles,false,series.GetIndex());
        if (shape.GetStroke()!= null){
            // Bevel joins stop sharp corners from throwing long miter spikes.
            shape.GetStroke(). SetLineJoin(LineJoin.Bevel);
        }
    }
    /// <summary>
    /// The bounds are the plot size widened by 2.5 points on each side. Each step whose ends are
    /// not both inside adds the clipped piece between them, and points inside are added as they
    /// are. PointF.Empty marks that no previous point exists yet.
    /// </summary>
    private static PathBuilder2 ClipToPlot(PathBuilder2 path,RenderOptions options){
        int i;
        PointF point,previous;
        PathBuilder2 result;
        RectangleF bounds=new RectangleF(0,0,options. GetPlotSize().Width,options.GetPlotSize().Height);
        float margin=PointConverter.FromPoints(2.5);
        bounds. Inflate(margin,margin);
        previous=PointF.Empty;
        result=new PathBuilder2();
        bool inside;
        for (i=0;i<path.GetCount();i++){
            point=path[i];
            inside=GeometryUtil.Contains(bounds,point);
            bool previousInside=!previous. IsEmpty&&GeometryUtil. Contains(bounds,previous);
            if (!previous.IsEmpty){
                if (!inside||!previousInside){
                    PathBuilder2 clipped=GeometryUtil.ClipSegment(bounds,previous,point);
                    result.Add(clipped);
                }
            }
            if(inside){
                result.Add(point);
            }
            previous=point;
        }
        return result;
    }
    /// <summary>
    /// Converts the kept points to a cubic Bezier chain and walks it three control points at a
    /// time. Each piece is clipped to the widened plot bounds, and a shape is flushed when the
    /// current or next point has its own format, or at the final piece. A 10-point chain gives
    /// pieces at i = 0, 3 and 6, and 6 is the final one.
    /// </summary>
    private static void AddSmoothSegments(ChartSeries series,Deferred<PointF> points,GradientBrush group,RenderOptions options){
        int i;
        PointF[] bezier=BezierUtil.ToBezier(ToArray(points),false);
        PathBuilder2 segment=new PathBuilder2();
        int segmentIndex;
        float margin;
        int pointIndex,nextPointIndex;
        ColorStyleBase styles=options.GetTheme().GetStyleSheet();
        segmentIndex = 0;
        float left=0,top=0;
        SizeF plotSize=options.GetPlotSize();
        float width=plotSize.Width;
        plotSize=options.GetPlotSize();
        PointF[] curve;
        bool hasFormat,nextHasFormat;
        ChartDataPoint dataPoint;
        RectangleF bounds=new RectangleF(left,top,width,plotSize.Height);
        margin=PointConverter.FromPoints(2.5);
        bounds.Inflate(margin,margin);
        for (i=0;i<bezier.Length-3;i+=3){
            curve=new PointF[]{bezier[i],bezier[i+1],bezier[i+2],bezier[i+3]};
            foreach (PointF[] part in GeometryUtil.ClipBezier(bounds,curve)){
                if(part.Length!=0){
                    if (segment.GetCount()>0){
                        // The last point of the collected path is dropped before appending, since
                        // the new part begins at that same point and would otherwise repeat it.
                        segment.RemoveAt(segment.GetCount()-1);
                    }
                    segment.Add(part);
                }
            }
            pointIndex=GetPointIndex(segmentIndex,points);
            hasFormat = !series.DataPoints.HasDefaultFormat(pointIndex);
            nextPointIndex=GetPointIndex(segmentIndex+1,points);
            // GetPointIndex returns -1 past the end, and the index must exceed 0 before it is
            // looked up.
            nextHasFormat = nextPointIndex > 0 && !series.DataPoints.HasDefaultFormat(nextPointIndex);
            if (hasFormat|nextHasFormat||i==bezier.Length - 4){
            Shape2 shape=new Shape2();
            dataPoint = series.GetDataPoint(pointIndex);
            shape. GetPath().GetFigures().Add(PathFigure.Create(segment));
            ChartGeometry.ApplyFormat(shape,group,dataPoint,styles,false,series.GetIndex());
            segment. Clear();
            }
            segmentIndex++;
        }
    }
    /// <summary>
    /// Gives the original index of a segment's end: the larger of this key and the next one, or the
    /// key itself for the last entry, and -1 past the end. For keys 0, 3, 5, index 0 gives 3 and
    /// index 1 gives 5.
    /// </summary>
    private static int GetPointIndex(int index,Deferred<PointF> points){
        if (index>points.GetCount()-1){
            return -1;
        }
        int key=points.GetKeyAt(index);
        if (index==points.GetCount()-1){
            return key;
        }
        int nextKey=points.GetKeyAt(index+1);
        return Math.Max(key,nextKey);
    }
    /// <summary>
    /// Builds one shape with series-level formatting, after thinning. The figure is either a Bezier
    /// chain or a polyline that honours the closed flag.
    /// </summary>
    private static GradientBrush CreateUniformPath(PointF[] points,bool closed,RenderOptions options,ChartSeries series,bool smooth){
        PointF[] thinned=ToArray(ThinPoints(points,series,12700f));
        GradientBrush group=new GradientBrush(null);
        Shape2 shape=new Shape2();
        PathFigure figure=smooth||series.Smooth?PathFigure.Create(BezierUtil.ToBezier(thinned,false)):PathFigure.Create(thinned,closed,false);
        shape.GetPath().GetFigures().Add(figure);
        ChartGeometry.ApplyFormat(shape, group,series.GetFormat(),(ColorStyleBase) options.GetTheme().GetDefaultStyle(),series.GetIndex());
        return group;
    }
    private int GetGapDepth(){
        // The property value is cast straight to int, so it must hold a boxed int.
        return (int) lineGroup.GetProperties().GetValue(ChartProperty.GapDepth);
    }
}
internal sealed class EmptyMarker{public EmptyMarker(){}}
/// <summary>
/// Visits formats, tables, flags, lists and styles, and maps every internal style id above 14 to
/// consecutive ids from 15 in ascending order. For example, styles 3, 20 and 40 become 3, 15 and
/// 16. Ids of 14 or less never change.
/// </summary>
internal sealed class StyleIdRenumberer:DocumentVisitor2{[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private DocumentBase document;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly RadicalTemplates styleIdMap=new RadicalTemplates();
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private int nextStyleId=15;private StyleIdRenumberer(){}
internal static void Run(DocumentBase document){
        StyleIdRenumberer renumberer=new StyleIdRenumberer();
        renumberer.Execute(document);
    }
    protected override void Visit(RunFormat format){
        // Only formats that actually store a style id are rewritten, so absent ids are not forced
        // in.
        if (format.HasKey(50)){
            format.SetStyleId(this.RemapStyleId(format.GetStyleId()));
        }
    }
    protected override void Visit(ParagraphFormat2 format){
        if (format.HasKey(1000)){
            format.SetStyleId(this.RemapStyleId(format.GetStyleId()));
        }
    }
    protected override void Visit(TableProperties properties){
        if (properties.HasKey(4005)){
            properties.SetStyleId(this.RemapStyleId(properties.GetStyleId()));
        }
    }
    protected override void Visit(DocumentFlags flags){
        // Document defaults are always remapped, without a key check.
        flags.ParagraphStyleId=this.RemapStyleId(flags.ParagraphStyleId);
        flags.CharacterStyleId=this.RemapStyleId(flags.CharacterStyleId);
    }
    /// <summary>
    /// The map must exist before traversal. Lists run before styles because UpdateLists looks up
    /// styles by their old ids, which UpdateStyles then replaces.
    /// </summary>
    private void Execute(DocumentBase document){
        this.document=document;
        this.BuildMap();
        Traverse(document);
        UpdateLists();
        UpdateStyles();
    }
    private void BuildMap(){
        // Indexing by internal id lets the next loop assign new ids in ascending old-id order,
        // whatever order the collection holds.
        Style[] stylesById=new Style[document.Styles.GetMaxInternalId()+1];
        foreach (Style style in document.Styles){
            stylesById[style.GetInternalId()]=style;
        }
        foreach (Style style in stylesById){
            if (style!= null&&style. GetInternalId()>14){
                styleIdMap[style.GetInternalId()]=nextStyleId;
                nextStyleId++;
            }
        }
    }
    private void UpdateStyles(){
        foreach (Style style in document.Styles){
            // Base, linked and next ids are all worked out before the style's own id changes.
            int baseId=this.RemapStyleId(style.GetBaseId());
            int linkedId=this.RemapStyleId(style.GetLinkedId());
            // A next-style reference is remapped only if that style exists; otherwise it is set to
            // 12287.
            int nextId=document.Styles.GetByInternalId(style.GetNextId(),false)!=null?this.RemapStyleId(style.GetNextId()):12287;
            if (style.GetInternalId()>14){
                style.SetInternalId(this.RemapStyleId(style.GetInternalId()),false);
            }
            style.SetBaseId(baseId);
            style.SetLinkedId(linkedId);
            style.SetNextId(nextId);
        }
        // Internal ids changed, so the id index is rebuilt.
        document.Styles.RebuildIndex();
    }
    private void UpdateLists(){
        foreach (ListDefinition list in document.Lists.GetListDefinitions()){
            list.SetStyleId(this.RemapStyleId(list.GetStyleId()));
            foreach (ListLevel level in list.GetLevels()){
                // As with next ids, a linked style that does not exist is replaced by 12287 rather
                // than remapped.
                level.SetLinkedStyleId(document. Styles.GetByInternalId(level.GetLinkedStyleId(),false)!=null?this.RemapStyleId(level.GetLinkedStyleId()):12287);
            }
        }
    }
    /// <summary>
    /// Returns the mapped id when there is one; a negative map result counts as unmapped. An
    /// unmapped id below nextStyleId is raised to nextStyleId so it cannot clash with assigned ids,
    /// and larger ids are kept. With nextStyleId 17, unmapped 16 becomes 17 and unmapped 30 stays
    /// 30.
    /// </summary>
    internal int RemapStyleId(int styleId){
        if (styleId<=14){
            return styleId;
        }
        int newId=styleIdMap[styleId];
        if (newId<0){
            newId=styleId<nextStyleId?nextStyleId:styleId;
        }
        return newId;
    }
}
/// <summary>
/// A table-cell block bounded by '|' whose raw content may be a separator row. The alignment field
/// starts at Center and is changed by IsSeparatorRow.
/// </summary>
internal sealed class SeparatorRowParser:ListBlock {[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private ParagraphAlignment alignment=ParagraphAlignment.Center;
public SeparatorRowParser(){}
internal override void Process(ParseContext context){
        TableParser table=(TableParser)FindAncestor(BlockKind.Table);
        // Cells beyond the table's column count are not processed.
        if (GetColumnIndex()>= table.GetColumnCount()){
            return;
        }
        base.Process(context);
    }
    internal override bool TryParse(string text,int start){
        if (!ParseLine(text,start)){
            return false;
        }
        // A line with neither leading nor trailing text is not a cell.
        if (GetLeadingText().Length==0&&GetTrailingText().Length==0){
            return false;
        }
        // Leading text with no trailing text and blank content is also rejected.
        if (GetLeadingText().Length!=0&&GetTrailingText().Length==0&&GetContent().Trim().Length==0){
            return false;
        }
        this.GetLines().Add(GetContent());
        return true;
    }
    internal override bool CanContain(BlockNode node){
        BlockKind kind=node. GetKind();
        // Subtracting 1 in unsigned form accepts kinds whose byte value is 1 to 6; kind 0 wraps to
        // a large value and fails.
        return (uint)((byte)kind-1)<=5u&&base.CanContain(node);
    }
    /// <summary>
    /// The trimmed content must be dashes, with a colon allowed only first or last, and at least
    /// one dash. Leading colon only gives Left, trailing only gives Right, and both give Center:
    /// ":---:" is Center and "---:" is Right. Alignment is set while scanning, even if the row
    /// later fails.
    /// </summary>
    internal bool IsSeparatorRow(){
        bool hasDash=false;
        string content=GetContent().Trim();
        for (int i=0;i<content.Length;i++){
            char c=content[i];
            if (c!='-'){
                if (c==':'){
                if (i==0){
                    alignment=ParagraphAlignment.Left;
                    continue;
                    }
                    else {
                        if (i==content.Length-1){
                            alignment=alignment==ParagraphAlignment.Left?ParagraphAlignment.Center:ParagraphAlignment.Right;
                            continue;
                        }
                        else {
                            return false;
                        }
                    }
                }
            }
            else {
                hasDash=true;
                continue;
            }
            // Reached for any character other than '-' or ':'.
            return false;
        }
        return hasDash;
    }
    protected override bool IsDelimiter(char c){
        return c=='|';
    }
    protected override string GetPrefix(string text,int start){
        return string.Empty;
    }
    [System.Runtime.CompilerServices.SpecialName]protected override int GetMarkerLength(){
        return 1;
    }
    [System.Runtime.CompilerServices.SpecialName]protected override bool IsContainer(){
        return true;
    }
    /// <summary>
    /// Finds the first '|' in [start, end] and returns everything from it through end inclusive, or
    /// empty if there is none. For "a|b|" with start 0 and end 3, this gives "|b|".
    /// </summary>
    protected override string ExtractContent(string text,int start,int end){
        int position=start;
        for (;position<=end&&!IsDelimiter(text[position]);position++){}
        if (position>end){
            return string.Empty;
        }
        return text.Substring(position,end-position+1);
    }
    [System.Runtime.CompilerServices.SpecialName]internal override int GetLength(){
        // Counts at most one trailing character toward the block length.
        return GetIndent().Length+GetLeadingText().Length+GetContent().Length+Math.Min(GetTrailingText().Length,1);
    }
    [System.Runtime.CompilerServices.SpecialName]internal override BlockKind GetKind(){
        return BlockKind.Cell;
    }
    [System.Runtime.CompilerServices.SpecialName]internal override ContentMode GetContentMode(){
        return ContentMode.Raw;
    }
    /// <summary>
    /// Body cells take their alignment from the same column's cell in the table's cell list. It
    /// falls back to the cell's own value when there is no table or the column is out of range.
    /// </summary>
    internal ParagraphAlignment GetCellAlignment(){
        TableParser table=(TableParser)FindAncestor(BlockKind.Table);
        if (table==null|| GetColumnIndex()>=table.GetColumnCount()){
            return alignment;
        }
        return ((SeparatorRowParser)table.GetCells()[GetColumnIndex()]).alignment;
    }
}
internal sealed class FormatSetFactory:ColorSpaceBase {
    protected readonly CurvePoint infinity;
    /// <summary>
    /// The curve context uses the modulus from CurveFieldElement with coordinate system 2. The
    /// point at infinity has null coordinates, and the coefficients and order are read from
    /// string-table entries.
    /// </summary>
    public FormatSetFactory():base(Modulus,true){
infinity=new CurvePoint((CurveContext)this,(FieldElement)null,(FieldElement)null);
        CoefficientA=CreateFieldElement(new BigNumber(1,FieldFactory.Decode(StringTable.Get(1245977185))));
        CoefficientB=CreateFieldElement(new BigNumber(1,FieldFactory.Decode(StringTable.Get(1245977138))));
        Order=new BigNumber(1, FieldFactory.Decode(StringTable.Get(1245977091)));
        Cofactor=BigNumber.One;
        CoordinateSystem=2;
    }
    public static readonly BigNumber Modulus=CurveFieldElement.Modulus;
    private static readonly FieldElement[] DefaultZs=new FieldElement[]{new CurveFieldElement(BigNumber.One)};
    /// <summary>
    /// Cloning builds a fresh instance, which recreates every constant.
    /// </summary>
    protected override CurveContext CloneCurve(){
        return new FormatSetFactory();
    }
    public override bool SupportsCoordinateSystem(int coordinateSystem){
        // Only coordinate system 2 is supported, matching the one set in the constructor.
        if (coordinateSystem== 2) {
            return true;
        }
        return false;
    }
    public BigNumber GetDefaultFormat(){
        return Modulus;
    }
    [System.Runtime.CompilerServices.SpecialName]public override Operand GetInfinity() {
        return infinity;
    }
    [System.Runtime.CompilerServices.SpecialName]public override int GetFieldSize(){
        // The field size is the bit length of the modulus.
        return Modulus.GetBitLength();
    }
    public override FieldElement CreateFieldElement(BigNumber value){
        return new CurveFieldElement(value);
    }
    protected internal override Operand CreatePoint(FieldElement x,FieldElement y){
        return new CurvePoint((CurveContext) this,x,y);
    }
    protected internal override Operand CreatePoint(FieldElement x,FieldElement y,FieldElement[] zs){
        return new CurvePoint((CurveContext)this,x,y,zs);
    }
    /// <summary>
    /// Packs the x and y of each point as five words each, so ten words per point. Three points
    /// fill 30 words, with point k's x at 10k and y at 10k + 5.
    /// </summary>
    public override IFontProvider2 CreateLookupTable(Operand[] points,int offset,int length){
        uint[] table=new uint[length*5*2];
        int position=0;
        for (int i=0;i<length;i++){
            Operand point=points[offset+i];
            BigIntFactory.Copy(((CurveFieldElement)point.PeekFirst()).Values,0,table,position);
            position+=5;
            BigIntFactory.Copy(((CurveFieldElement)point.PeekSecond()).Values,0,table,position);
            position+=5;
        }
        return new PackedRecords(this,table,length);
    }
    public override FieldElement RandomFieldElement(RandomSource random){
        uint[] value=BigIntFactory.Create();
        // The random value is written into a fixed-size word array and wrapped as a field element.
        FixedWidthModArithmetic.FillRandomElement(random,value);
        return new CurveFieldElement(value);
    }
    public override FieldElement RandomNonZeroFieldElement(RandomSource random){
        uint[] value=BigIntFactory.Create();
        FixedWidthModArithmetic.FillRandomNonZero(random,value);
        return new CurveFieldElement(value);
    }
    /// <summary>
    /// Holds the packed table, its owning context and the number of points it holds.
    /// </summary>
    private sealed class PackedRecords:BatchBase{
private readonly FormatSetFactory owner;
        private readonly uint[] table;
        private readonly int size;
        internal PackedRecords(FormatSetFactory owner,uint[] table,int size){
        this.owner=owner;
        this.table=table;
        this.size=size;
        }
    }
}
/// <summary>
/// A profile whose name comes from the string table, built with the default condition factory.
/// </summary>
internal sealed class FallbackNode:ProfileBase {
    internal FallbackNode():base(StringTable.Get(1247614127),true,null,ConditionFactory. Default) {
    }
}
