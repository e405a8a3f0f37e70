/*
 * Plain holder for a frame's title, size, frame values, tiles and a flag byte. The flag accessors
 * each read a single bit of that byte.
 */
#nullable enable
internal sealed class FrameInfo
{
  private ProcessingOptions[] tiles;
  private string title;
  private ValueBox[] frames;
  private int width;
  private int height;
  /// <summary>
  /// Bit 1 marks read-only, bit 2 marks hidden and bit 4 marks dirty. For example, flags 5 reports
  /// read-only and dirty but not hidden.
  /// </summary>
  private byte flags;

  public ValueBox[] GetFrames() => this.frames;

  public void SetFrames(ValueBox[] value) => this.frames = value;

  public ProcessingOptions[] GetTiles() => this.tiles;

  public void SetTiles(ProcessingOptions[] value) => this.tiles = value;

  public string GetTitle() => this.title;

  public void SetTitle(string value) => this.title = value;

  public int GetWidth() => this.width;

  public void SetWidth(int value) => this.width = value;

  public int GetHeight() => this.height;

  public void SetHeight(int value) => this.height = value;

  public byte GetFlags() => this.flags;

  public void SetFlags(byte value) => this.flags = value;

  public bool IsHidden() => (this.GetFlags() & 2) != 0;

  public bool IsReadOnly() => (this.GetFlags() & 1) != 0;

  public bool IsDirty() => (this.GetFlags() & 4) != 0;
}
