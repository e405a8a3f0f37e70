/*
 * Keeps a fixed-size grid of ARGB pixels, initially transparent, addressed in absolute coordinates
 * relative to the current bounds. A non-empty set of selected indexes limits which pixels
 * WritePixel changes, and SetMatrix moves the bounds and the selection through an inverted affine
 * matrix. SaveState and ResetMatrix push and pop bounds, selection and transform together, so they
 * must be called in pairs.
 */
using Aspose.PSD;
using System;
using System.Collections.Generic;

internal sealed class SelectionMask : IGraphicsState, IPixelAccessor
{
  private Aspose.PSD.Rectangle bounds;
  private readonly int pixelCount;
  /// <summary>
  /// Sized once from the constructor's bounds; later bound changes move the origin but never resize
  /// it.
  /// </summary>
  private readonly int[] pixels;
  private Color fillColor = Color.Transparent;
  private Aspose.PSD.Rectangle previousBounds;
  /// <summary>
  /// Stack of saved bounds for SaveState and ResetMatrix; SetRegions replaces it.
  /// </summary>
  private List<Aspose.PSD.Rectangle> regions = new List<Aspose.PSD.Rectangle>();
  /// <summary>
  /// Empty means no restriction on WritePixel.
  /// </summary>
  private WorkerPool.KeySet<int> selectedPixels = new WorkerPool.KeySet<int>();
  private List<WorkerPool.KeySet<int>> savedSelections = new List<WorkerPool.KeySet<int>>();
  private ColorSpaceHandler transform;
  private List<ColorSpaceHandler> savedTransforms = new List<ColorSpaceHandler>();
  private WorkerPool.KeySet<int> visitedPixels = new WorkerPool.KeySet<int>();
  private bool filled;
  private bool smooth = true;

  public SelectionMask(Aspose.PSD.Rectangle area)
  {
    this.bounds = area;
    this.pixels = new int[this.bounds.Width * this.bounds.Height];
    this.pixelCount = this.pixels.Length;
    this.FillWithDefault();
    this.previousBounds = this.bounds;
  }

  internal Aspose.PSD.Rectangle Bounds() => this.bounds;

  private void SetBounds(Aspose.PSD.Rectangle value) => this.bounds = value;

  internal Aspose.PSD.Rectangle PreviousBounds() => this.previousBounds;

  public List<Aspose.PSD.Rectangle> Regions() => this.regions;

  public void SetRegions(List<Aspose.PSD.Rectangle> value) => this.regions = value;

  public void ReadRow(int x, int y, int[] row)
  {
    // Copies row into the mask, clipping the part outside the array. Example: index -2 with a
    // 5-int row copies row[2..4] into pixels[0..2].
    int index = this.GetIndex(x, y);
    int start = Math.Max(index, 0);
    int end = Math.Min(index + row.Length, this.pixels.Length);
    if (start < 0 || end < 0 || start > this.pixelCount || end > this.pixelCount)
      return;
    Buffer.BlockCopy(row, (start - index) * 4, this.pixels, start * 4, (end - start) * 4);
  }

  public void WritePixel(int x, int y, int argb)
  {
    int index = this.GetIndex(x, y);
    // Writes are skipped when out of range, or when a selection exists and does not include this
    // index.
    if (this.selectedPixels.Count != 0 && !this.selectedPixels.Contains(index) || index < 0 || index >= this.pixelCount)
      return;
    this.pixels[index] = argb;
  }

  public int[] GetRegionPixels(Aspose.PSD.Rectangle area)
  {
    int[] result = new int[area.Width * area.Height];
    for (int y = 0; y < area.Height; y++)
    {
      for (int x = 0; x < area.Width; x++)
        result[x + y * area.Width] = this.GetPixel(area.Left + x, area.Top + y);
    }
    return result;
  }

  public int GetPixel(int x, int y)
  {
    int index = this.GetIndex(x, y);
    return index < 0 || index >= this.pixelCount ? 0 : this.pixels[index];
  }

  private int GetIndex(int x, int y)
  {
    // Row-major offset relative to the current bounds. Example: Left 10, Top 5, Width 4 maps (12,
    // 7) to 2 + 4 * 2 = 10.
    return x - this.bounds.Left + this.bounds.Width * (y - this.bounds.Top);
  }

  public void SetMatrix(float m11, float m12, float m21, float m22, float offsetX, float offsetY)
  {
    // Inverts x' = m11*x + m21*y + offsetX, y' = m12*x + m22*y + offsetY, so m11 and m11*m22 -
    // m12*m21 must be nonzero. Example: identity with offset (10, 20) moves a bounds origin of
    // (30, 50) to (20, 30).
    float top = (m11 * this.bounds.Y - m12 * this.bounds.X + m12 * offsetX - offsetY * m11) / (m22 * m11 - m12 * m21);
    float left = (this.bounds.X - m21 * top - offsetX) / m11;
    this.SetBounds(new Aspose.PSD.Rectangle((int) Math.Round(left, MidpointRounding.AwayFromZero), (int) Math.Round(top, MidpointRounding.AwayFromZero), this.bounds.Width, this.bounds.Height));
    WorkerPool.KeySet<int> transformed = new WorkerPool.KeySet<int>();
    foreach (int index in this.selectedPixels)
    {
      // Each selected index is split into x and y within the mask, mapped through the same
      // inverse, and re-indexed against the new bounds.
      int x = index % this.bounds.Width;
      int y = index / this.bounds.Width;
      float newY = (m11 * y - m12 * x + m12 * offsetX - offsetY * m11) / (m22 * m11 - m12 * m21);
      float newX = (x - m21 * newY - offsetX) / m11;
      transformed.Add(this.GetIndex((int) Math.Round(newX, MidpointRounding.AwayFromZero), (int) Math.Round(newY, MidpointRounding.AwayFromZero)));
    }
    this.selectedPixels = transformed;
  }

  /// <summary>
  /// previousBounds is set only in the constructor, so this always returns to the original bounds.
  /// </summary>
  public void ResetBounds() => this.SetBounds(this.previousBounds);

  public Aspose.PSD.Rectangle GetClipBounds() => this.bounds;

  public void SaveState()
  {
    this.Regions().Add(this.Bounds());
    this.savedSelections.Add(this.selectedPixels);
    this.savedTransforms.Add(this.transform);
  }

  public void ResetMatrix()
  {
    // Calling this without a matching SaveState indexes -1 and throws.
    this.SetBounds(this.Regions()[this.Regions().Count - 1]);
    this.Regions().RemoveAt(this.Regions().Count - 1);
    this.selectedPixels = this.savedSelections[this.savedSelections.Count - 1];
    this.savedSelections.RemoveAt(this.savedSelections.Count - 1);
    this.transform = this.savedTransforms[this.savedTransforms.Count - 1];
    this.savedTransforms.RemoveAt(this.savedTransforms.Count - 1);
  }

  private void FillWithDefault()
  {
    int[] row = new int[this.bounds.Width];
    for (int index = 0; index < this.bounds.Width; ++index)
      row[index] = this.fillColor.ToArgb();
    for (int y = 0; y < this.bounds.Height; ++y)
      this.ReadRow(this.bounds.X, this.bounds.Y + y, row);
  }

  public void AddSelectedPixel(int x, int y) => this.selectedPixels.Add(this.GetIndex(x, y));

  public ColorSpaceHandler ActiveTool() => this.transform;

  public void ApplyTransform(ColorSpaceHandler value) => this.transform = value;

  /// <summary>
  /// Replaces the selection with an empty set, which lifts the restriction in WritePixel.
  /// </summary>
  public void Invert() => this.selectedPixels = new WorkerPool.KeySet<int>();

  public void SetSmooth(bool value) => this.smooth = value;

  public bool IsSmooth() => this.smooth;

  public void SetFilled(bool value)
  {
    this.filled = value;
    if (!this.filled)
      return;
    // Turning filling on clears the visited set and re-enables smoothing.
    this.visitedPixels = new WorkerPool.KeySet<int>();
    this.smooth = true;
  }

  public bool IsTracking() => this.filled;

  /// <summary>
  /// While smoothing is on, visits are only recorded and return true. Otherwise a repeat visit
  /// paints fillColor through WritePixel, so the selection still applies, and returns true; a first
  /// visit is recorded and returns false.
  /// </summary>
  public bool TrackPixel(int x, int y)
  {
    if (this.smooth)
    {
      this.visitedPixels.Add(this.GetIndex(x, y));
      return true;
    }
    if (this.visitedPixels.Contains(this.GetIndex(x, y)))
    {
      this.WritePixel(x, y, this.fillColor.ToArgb());
      return true;
    }
    this.visitedPixels.Add(this.GetIndex(x, y));
    return false;
  }
}
