using System.Drawing;

/// <summary>
/// Holds layout metrics.
/// </summary>
internal sealed class LayoutMetrics2 {
  private int firstIndex;
  /// <summary>
  /// RectangleF is a struct, so Bounds returns a copy, and changing it does not change the stored
  /// bounds.
  /// </summary>
  private RectangleF bounds;
  private int width;
  private int height;
  private int depth;
  private double scale;
  private double opacity;
  private int row;
  private int column;
  private int offset;
  private int length;
  private int stride;
  private int count;

  /// <summary>
  /// All fields start at zero or an empty rectangle until they are set.
  /// </summary>
  public LayoutMetrics2() { }

  /// <summary>
  /// Gets the first index.
  /// </summary>
  internal int FirstIndex() {
    return firstIndex;
  }

  /// <summary>
  /// Sets the first index.
  /// </summary>
  internal void SetFirstIndex(int value) {
    firstIndex = value;
  }

  /// <summary>
  /// Gets the bounds.
  /// </summary>
  internal RectangleF Bounds() {
    return bounds;
  }

  /// <summary>
  /// Sets the bounds.
  /// </summary>
  internal void SetBounds(RectangleF value) {
    bounds = value;
  }

  /// <summary>
  /// Gets the width.
  /// </summary>
  internal int Width() {
    return width;
  }

  /// <summary>
  /// Sets the width.
  /// </summary>
  internal void SetWidth(int value) {
    width = value;
  }

  /// <summary>
  /// Gets the height.
  /// </summary>
  internal int Height() {
    return height;
  }

  /// <summary>
  /// Sets the height.
  /// </summary>
  internal void SetHeight(int value) {
    height = value;
  }

  /// <summary>
  /// Gets the depth.
  /// </summary>
  internal int Depth() {
    return depth;
  }

  /// <summary>
  /// Sets the depth.
  /// </summary>
  internal void SetDepth(int value) {
    depth = value;
  }

  /// <summary>
  /// Gets the scale.
  /// </summary>
  internal double Scale() {
    return scale;
  }

  /// <summary>
  /// Sets the scale.
  /// </summary>
  internal void SetScale(double value) {
    scale = value;
  }

  /// <summary>
  /// Gets the opacity.
  /// </summary>
  internal double Opacity() {
    return opacity;
  }

  /// <summary>
  /// Sets the opacity.
  /// </summary>
  internal void SetOpacity(double value) {
    opacity = value;
  }

  /// <summary>
  /// Gets the row.
  /// </summary>
  internal int Row() {
    return row;
  }

  /// <summary>
  /// Sets the row.
  /// </summary>
  internal void SetRow(int value) {
    row = value;
  }

  /// <summary>
  /// Gets the column.
  /// </summary>
  internal int Column() {
    return column;
  }

  /// <summary>
  /// Sets the column.
  /// </summary>
  internal void SetColumn(int value) {
    column = value;
  }

  /// <summary>
  /// Gets the offset.
  /// </summary>
  internal int Offset() {
    return offset;
  }

  /// <summary>
  /// Sets the offset.
  /// </summary>
  internal void SetOffset(int value) {
    offset = value;
  }

  /// <summary>
  /// Gets the length.
  /// </summary>
  internal int Length() {
    return length;
  }

  /// <summary>
  /// Sets the length.
  /// </summary>
  internal void SetLength(int value) {
    length = value;
  }

  /// <summary>
  /// Gets the stride.
  /// </summary>
  internal int Stride() {
    return stride;
  }

  /// <summary>
  /// Sets the stride.
  /// </summary>
  internal void SetStride(int value) {
    stride = value;
  }

  /// <summary>
  /// Gets the count.
  /// </summary>
  internal int Count() {
    return count;
  }

  /// <summary>
  /// Sets the count.
  /// </summary>
  internal void SetCount(int value) {
    count = value;
  }
}
