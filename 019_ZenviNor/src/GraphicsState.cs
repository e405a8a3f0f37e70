/// <summary>
/// A plain mutable holder of drawing state: a bounding rectangle and point array, grid column and
/// row counts, left and top margins, cell spacing and padding, a line width, an AffineMatrix7, two
/// Brush2 values, and front and back StreamBundle layers. Each field sits behind a matching Get/Set
/// pair with no validation, copying or notification. Nothing is initialized here, so reference
/// fields start null and numeric fields start at zero until they are set.
/// </summary>
internal sealed class GraphicsState : GraphicsStateBase {
    private ZenviNor.Rectangle bounds;
    /// <summary>
    /// SetPoints stores the caller's array itself, so later edits to that array show through
    /// GetPoints.
    /// </summary>
    private ZenviNor.Point[] points;
    private int columnCount;
    private int rowCount;
    private int leftMargin;
    private int topMargin;
    /// <summary>
    /// Despite its name, this field holds an AffineMatrix7; the Brush2 values are pen and
    /// secondPen.
    /// </summary>
    private AffineMatrix7 brush;
    private int lineWidth;
    private Brush2 pen;
    private int cellSpacing;
    private int cellPadding;
    private Brush2 secondPen;
    /// <summary>
    /// Both layers keep the caller's StreamBundle references, not copies.
    /// </summary>
    private StreamBundle frontLayer;
    private StreamBundle backLayer;

    public ZenviNor.Rectangle GetBounds() {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value) {
        bounds = value;
    }

    public ZenviNor.Point[] GetPoints() {
        return points;
    }

    public void SetPoints(ZenviNor.Point[] value) {
        points = value;
    }

    public int GetColumnCount() {
        return columnCount;
    }

    public void SetColumnCount(int value) {
        columnCount = value;
    }

    public int GetRowCount() {
        return rowCount;
    }

    public void SetRowCount(int value) {
        rowCount = value;
    }

    public int GetLeftMargin() {
        return leftMargin;
    }

    public void SetLeftMargin(int value) {
        leftMargin = value;
    }

    public int GetTopMargin() {
        return topMargin;
    }

    public void SetTopMargin(int value) {
        topMargin = value;
    }

    public AffineMatrix7 GetBrush() {
        return brush;
    }

    public void SetBrush(AffineMatrix7 value) {
        brush = value;
    }

    public int GetLineWidth() {
        return lineWidth;
    }

    public void SetLineWidth(int value) {
        lineWidth = value;
    }

    public Brush2 GetPen() {
        return pen;
    }

    public void SetPen(Brush2 value) {
        pen = value;
    }

    public int GetCellSpacing() {
        return cellSpacing;
    }

    public void SetCellSpacing(int value) {
        cellSpacing = value;
    }

    public int GetCellPadding() {
        return cellPadding;
    }

    public void SetCellPadding(int value) {
        cellPadding = value;
    }

    public Brush2 GetSecondPen() {
        return secondPen;
    }

    public void SetSecondPen(Brush2 value) {
        secondPen = value;
    }

    public StreamBundle GetFrontLayer() {
        return frontLayer;
    }

    public void SetFrontLayer(StreamBundle value) {
        frontLayer = value;
    }

    public StreamBundle GetBackLayer() {
        return backLayer;
    }

    public void SetBackLayer(StreamBundle value) {
        backLayer = value;
    }
}
