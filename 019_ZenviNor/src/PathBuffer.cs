/// <summary>
/// Buffers path drawing for an ElementNode3 target by holding back one straight line. If the next
/// line is its exact reverse, both are dropped. Any other segment first flushes the held line
/// through GetSelection, then sends arcs to Offset, polygons to Apply and curves to Remove.
/// DrawSegment routes by SegmentKind and copies the leading points into fresh arrays before
/// dispatch.
/// </summary>
internal sealed class PathBuffer
{
    #region Members

    private ElementNode3 target;
    /// <summary>
    /// True while pendingLine holds a line not yet sent to the target. FlushPending, or a
    /// cancelling reverse line, clears it.
    /// </summary>
    private bool hasPendingLine;
    private Vector22[] pendingLine = new Vector22[2];

    #endregion

    #region Constructors

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="Data"></param>
    public PathBuffer(ElementNode3 Data)
    {
        target = Data;
        hasPendingLine = false;
    }

    #endregion

    #region Properties

    public ElementNode3 GetTarget() => target;

    #endregion

    #region Methods

    public void SetTarget(ElementNode3 Data) => target = Data;

    /// <summary>
    ///渲染线条
    /// </summary>
    /// <param name="points"></param>
    public void AddLine(Vector22[] points)
    {
        if (hasPendingLine)
        {
            // A line from B to A right after a held line from A to B erases both. For example,
            // held (0,0)-(5,0) followed by (5,0)-(0,0) sends nothing.
            if ((pendingLine[0] == points[1]) && (pendingLine[1] == points[0]))
            {
                hasPendingLine = false;
                return;
            }

            else
            {
                // A line that does not cancel pushes the held one out first, so output stays in
                // call order.
                FlushPending();
            }
        }

        // Copies the two endpoints into the reused buffer, so points must hold at least two
        // entries.
        pendingLine[0] = points[0];
        pendingLine[1] = points[1];
        hasPendingLine = true;
    }

    public void DrawArc(Vector22[] points, float value)
    {
        FlushPending();
        target.Offset(points, value);
    }

    public void FillPolygon(Vector22[] points)
    {
        FlushPending();
        target.Apply(points);
    }

    public void DrawCurve(Vector22[] points)
    {
        FlushPending();
        target.Remove(points);
    }

    public void DrawSegment(SegmentKind kind, Vector22[] points, float value)
    {
        if (kind == SegmentKind.Line)
        {
            AddLine(points);
            return;
        }

        switch (kind)
        {
            case SegmentKind.Curve:
                // Curves and arcs copy the first three points and polygons copy four, so points
                // must be at least that long.
                Vector22[] curvePoints = new Vector22[3];
                int i = 0;
                while (curvePoints.Length != i)
                {
                    curvePoints[i].cdlm(points[i].cdkt, points[i].cdku);

                    i++;
                }

                DrawCurve(curvePoints);

                break;

            case SegmentKind.Arc:
                Vector22[] arcPoints = new Vector22[3];
                int j = 0;
                do
                {
                    arcPoints[j].cdlm(points[j].cdkt, points[j].cdku);

                    j++;
                } while (arcPoints.Length != j);

                DrawArc(arcPoints, value);
                break;

            case SegmentKind.Polygon:
                Vector22[] polygonPoints = new Vector22[4];
                int k = 0;
                for (; k < polygonPoints.Length; k++)
                {
                    polygonPoints[k].cdlm(points[k].cdkt, points[k].cdku);
                }

                FillPolygon(polygonPoints);

                break;
        }
    }

    /// <summary>
    /// 绘制线
    /// </summary>
    public void FlushPending()
    {
        // The last line added stays buffered until this runs, so call it at the end of a path.
        if (!hasPendingLine)
        {
            return;
        }
        // Passes a fresh copy rather than the reused buffer, which the next AddLine overwrites.
        Vector22[] line = new Vector22[2];
        for (int i = 0; i < line.Length; i++)
        {
            line[i].cdlm(pendingLine[i].cdkt, pendingLine[i].cdku);
        }

        target.GetSelection(line);

        hasPendingLine = false;
    }
    #endregion
}
