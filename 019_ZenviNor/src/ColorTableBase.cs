/// <summary>
/// Base for colour tables whose storage comes from the abstract GetColors and SetColors.
/// WriteColors emits four bytes per entry, in an order set by the isMarked flag. SetColor writes
/// only for VersionedItems or for types whose full name contains a resource string, and Equals uses
/// that same test.
/// </summary>
internal abstract class ColorTableBase
{
  private bool isMarked;

  public abstract Color5[] GetColors();

  public abstract void SetColors(Color5[] colors);

  public abstract int GetColorCount();

  public abstract object GetData();

  public ColorTableBase()
  {
    this.isMarked = false;
  }

  /// <summary>
  /// A null array writes nothing; a null entry writes a four-byte zero block, matching the four
  /// single-byte writes made for a real colour.
  /// </summary>
  internal virtual void WriteColors(BinaryWriterBase writer)
  {
    if (this.GetColors() == null)
      return;
    foreach (Color5 color in this.GetColors())
    {
      if (color == null)
        writer.Write(new byte[4], 0, 4);
      else if (this.isMarked)
      {
        // Marked tables write blue, green, red and a zero pad; unmarked ones write red, green,
        // blue and a pad.
        writer.Write((byte) color.GetBlue());
        writer.Write((byte) color.GetGreen());
        writer.Write((byte) color.GetRed());
        writer.Write((byte) 0);
      }
      else
      {
        writer.Write((byte) color.GetRed());
        writer.Write((byte) color.GetGreen());
        writer.Write((byte) color.GetBlue());
        writer.Write((byte) 0);
      }
    }
  }

  internal void ReverseColors()
  {
    // Fills a new array and passes it to SetColors; entries a, b, c become c, b, a.
    int length = this.GetColors().Length;
    Color5[] reversed = new Color5[length];
    for (int index = 0; index < length; ++index)
      reversed[length - index - 1] = this.GetColors()[index];
    this.SetColors(reversed);
  }

  public virtual void SetColor(Color5 color, int index)
  {
    if (!(this is VersionedItems) && this.GetType().FullName.IndexOf(ResourceStrings2.GetString(-923455978)) == -1)
      return;
    // An index past the end is clamped to the last slot instead of throwing.
    if (index > this.GetColors().Length - 1)
      index = this.GetColors().Length - 1;
    this.GetColors()[index] = color;
  }

  public virtual Color5 GetColor(int index)
  {
    if (index > this.GetColors().Length - 1)
      return new Color5(0, 0, 0);
    return this.GetColors()[index];
  }

  public bool IsMarked()
  {
    return this.isMarked;
  }

  public void SetMarked(bool marked)
  {
    this.isMarked = marked;
  }

  protected virtual void CopyColorsTo(ColorTableBase target)
  {
    if (this.GetColors() == null)
      return;
    Color5[] copy = new Color5[this.GetColors().Length];
    global::System.Array.Copy((global::System.Array) this.GetColors(), (global::System.Array) copy, this.GetColors().Length);
    target.SetColors(copy);
  }

  public override bool Equals(object obj)
  {
    if (obj == null || !(obj is ColorTableBase))
      return false;
    VersionedItems versioned = this as VersionedItems;
    bool isSpecial = versioned != null || this.GetType().FullName.IndexOf(ResourceStrings2.GetString(-923455978)) != -1;
    // Plain tables equal any table with the same type name; the special ones fall back to
    // reference equality.
    if (this.GetType().FullName.Equals(obj.GetType().FullName) && !isSpecial)
      return true;
    return isSpecial && base.Equals(obj);
  }

  public override int GetHashCode()
  {
    return this.GetType().FullName.GetHashCode();
  }
}
