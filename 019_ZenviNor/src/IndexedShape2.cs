/// <summary>
/// Holds the data of an indexed shape: the index node, ordinal, style, size, brush, an int index
/// array and a clip path. Clone7 lets the base class copy the object and then replaces the index
/// array and clip path with copies. The other references stay as base.Clone7 leaves them.
/// </summary>
internal sealed class IndexedShape2 : AbstractIndexedEntity
{
  private ElementNode2 index;
  private int ordinal;
  private ColorValue3 style;
  private int size;
  private BrushInfo brush;
  private int[] indices;
  private StreamBundle clipPath;

  public override ElementNode2 GetIndex() => this.index;

  public override void SetIndex(ElementNode2 value) => this.index = value;

  public int GetOrdinal() => this.ordinal;

  public void SetOrdinal(int value) => this.ordinal = value;

  public ColorValue3 GetStyle() => this.style;

  public void SetStyle(ColorValue3 value) => this.style = value;

  public override int GetSize() => this.size;

  public override void SetSize(int value) => this.size = value;

  public BrushInfo GetBrush() => this.brush;

  public void SetBrush(BrushInfo value) => this.brush = value;

  public int GetIndexCount()
  {
    // A null array counts as zero indices.
    if (this.indices == null)
      return 0;
    return this.indices.Length;
  }

  public int[] GetIndices() => this.indices;

  public void SetIndices(int[] value) => this.indices = value;

  public StreamBundle GetClipPath() => this.clipPath;

  public void SetClipPath(StreamBundle value) => this.clipPath = value;

  internal override ShallowCopyable Clone7()
  {
    IndexedShape2 clone = (IndexedShape2) base.Clone7();
    // Copies the array so edits to the clone's indices do not change this shape, while keeping
    // null as null.
    clone.SetIndices(this.GetIndices() != null ? (int[]) this.GetIndices().Clone() : null);
    clone.SetClipPath(this.GetClipPath() != null ? (StreamBundle) this.GetClipPath().Clone() : (StreamBundle) null);
    return clone;
  }
}
