/*
 * Maps pairs of doubles and chart series to drawing points, and holds bounds set by SetBounds that
 * the edge, size and rectangle getters read back. It also exposes scale, rotation, opacity,
 * minimum and maximum. Reset, Normalize, Invalidate and Commit change its state, but the interface
 * sets no order in which they must be called.
 */
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal interface IGeometryCalculator
{
    void Reset();

    PointF GetPoint(double x, double y);

    /// <summary>
    /// The checked variants add a bool argument to GetPoint and GetSeriesPoints; the plain versions
    /// take no such argument.
    /// </summary>
    PointF GetPointChecked(double x, double y, bool check);

    PointF[] GetSeriesPoints(ChartSeries series);

    PointF[] GetSeriesPointsChecked(ChartSeries series, bool check);

    int[] GetSeriesIndexes(ChartSeries series);

    PointF GetOrigin();

    void SetBounds(float left, float top, float width, float height);

    void Normalize();

    void Invalidate();

    void Commit();

    RectangleF GetRectangle();

    TransformMatrix GetCell(int row, int column);

    TransformMatrix GetColumn(int column);

    float GetDistance(int first, int second, int third);

    bool Contains(RectangleF rectangle);

    RectangleF GetBounds();

    float GetWidth();

    float GetHeight();

    float GetTop();

    float GetLeft();

    float GetRight();

    float GetBottom();

    AxisKind2 GetSize();

    float GetScale();

    float GetRotation();

    bool IsVisible();

    ChartAxisLayout GetTransform();

    float GetOpacity();

    DaeKind GetPadding();

    float GetMinimum();

    float GetMaximum();
}
