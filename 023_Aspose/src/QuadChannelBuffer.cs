/*
 * Splits a flat array of 64-bit pixels into four 16-bit channel planes of a given width. The
 * constructor checks the input, derives the row count and allocates the planes. It then hands the
 * array to ChannelReader.Pin with ChannelUnpacker.Unpack as the callback, and that callback fills
 * the planes row by row. Getters and setters then expose the planes and dimensions.
 */
using System;

internal sealed class QuadChannelBuffer
{
  /// <summary>
  /// Four planes indexed [column, row]; the setters replace a plane without checking its size
  /// against columns and rows.
  /// </summary>
  private readonly ushort[][,] planes;
  private int columns;
  private int rows;
  private int channelCount;

  public unsafe QuadChannelBuffer(long[] pixels, int outputWidth)
  {
    this.planes = new ushort[4][,];
    QuadChannelBuffer.ChannelUnpacker unpacker = new QuadChannelBuffer.ChannelUnpacker();
    unpacker.ColumnCount = outputWidth;
    if (pixels == null)
      throw new ArgumentNullException(ResourceCache.Lookup(596814018));
    // The pixel count must be a nonzero multiple of the width: 12 pixels at width 4 give 3 rows,
    // while 10 pixels at width 4 throw.
    if (unpacker.ColumnCount == 0 || pixels.Length == 0 || pixels.Length % unpacker.ColumnCount != 0)
      throw new BaseDetailException(string.Format(ResourceCache.Lookup(596813963)));
    unpacker.RowCount = pixels.Length / unpacker.ColumnCount;
    this.SetColumns(unpacker.ColumnCount);
    this.SetRows(unpacker.RowCount);
    this.SetChannelCount(4);
    for (int index = 0; index < 4; ++index)
      this.planes[index] = new ushort[unpacker.ColumnCount, unpacker.RowCount];
    unpacker.ReadIndex = 0;
    unpacker.Planes = this.planes;
    ChannelReader.Pin(pixels, (long[]) null, new ChannelReader.PinnedAction(unpacker.Unpack));
  }

  public ushort[,] GetPlane0() => this.planes[0];

  public void SetPlane0(ushort[,] value) => this.planes[0] = value;

  public ushort[,] GetPlane1() => this.planes[1];

  public void SetPlane1(ushort[,] value) => this.planes[1] = value;

  public ushort[,] GetPlane2() => this.planes[2];

  public void SetPlane2(ushort[,] value) => this.planes[2] = value;

  public ushort[,] GetPlane3() => this.planes[3];

  public void SetPlane3(ushort[,] value) => this.planes[3] = value;

  public int GetColumns() => this.columns;

  protected void SetColumns(int value) => this.columns = value;

  public int GetRows() => this.rows;

  protected void SetRows(int value) => this.rows = value;

  public int GetChannelCount() => this.channelCount;

  protected void SetChannelCount(int value) => this.channelCount = value;

  private sealed class ChannelUnpacker
  {
    public int ColumnCount;
    public int ReadIndex;
    public ushort[][,] Planes;
    public int RowCount;

    public ChannelUnpacker()
    {
    }

    internal unsafe void Unpack(long* source, long* unused)
    {
      for (int row = 0; row < this.RowCount; ++row)
      {
        for (int column = 0; column < this.ColumnCount; ++column)
        {
          // ReadIndex starts at 0 and advances once per pixel, so the source is read in row-major
          // order.
          long pixel = source[this.ReadIndex];
          ++this.ReadIndex;
          // The highest 16 bits go to plane 0 and the lowest to plane 3, so 0x0001000200030004
          // yields 1, 2, 3 and 4.
          this.Planes[0][column, row] = (ushort) (pixel >> 48);
          this.Planes[1][column, row] = (ushort) (pixel >> 32);
          this.Planes[2][column, row] = (ushort) (pixel >> 16);
          this.Planes[3][column, row] = (ushort) pixel;
        }
      }
    }
  }
}
