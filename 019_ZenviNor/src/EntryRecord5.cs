/*
 * Record of a GridBox context, a width, a height, an index array and a ShortPoint array, compared
 * and hashed by content. Equals accepts only objects of the same runtime type. It then checks the
 * base state through ctad, the context through object.Equals, both sizes, and both arrays through
 * TextLayout2.ArraysEqual.
 */
#nullable disable

internal sealed class EntryRecord5 : StyleBase2
{
  private GridBox context;
  private uint width;
  private uint height;
  private uint[] indices;
  private ShortPoint[] entries;

  internal GridBox GetContext() => this.context;

  internal void SetContext(GridBox value) => this.context = value;

  internal uint GetWidth() => this.width;

  internal void SetWidth(uint value) => this.width = value;

  internal uint GetHeight() => this.height;

  internal void SetHeight(uint value) => this.height = value;

  internal uint[] GetIndices() => this.indices;

  internal void SetIndices(uint[] value) => this.indices = value;

  internal ShortPoint[] GetEntries() => this.entries;

  internal void SetEntries(ShortPoint[] value) => this.entries = value;

  protected bool IsEqualTo(EntryRecord5 other) => other != null && this.ctad(other) && object.Equals((object) this.context, (object) other.context) && this.width == other.width && this.height == other.height && TextLayout2.ArraysEqual<uint>(this.indices, other.indices) && TextLayout2.ArraysEqual<ShortPoint>(this.entries, other.entries);

  public override bool Equals(object obj)
  {
    // A reference match returns true at once. Null, or any other runtime type, returns false.
    return obj != null && ((object) this == obj || !(obj.GetType() != this.GetType()) && this.IsEqualTo((EntryRecord5) obj));
  }

  public override int GetHashCode()
  {
    // Seeds the hash with the base class hash. A null context contributes 0, and each step
    // multiplies by 397 before the XOR.
    int hashCode = base.GetHashCode();
    int contextHash = this.context != null ? this.context.GetHashCode() : 0;
    // Arrays are hashed by contents, matching the comparison done by Equals.
    return ((((hashCode * 397 ^ contextHash) * 397 ^ (int) this.width) * 397 ^ (int) this.height) * 397 ^ ArrayHelper.GetArrayHashCode(this.indices)) * 397 ^ ArrayHelper.GetArrayHashCode(this.entries);
  }
}
