/// <summary>
/// Pairs a fixed label with a mutable integer count. Reset sets the count (zero by default), and
/// Increment adds a step (one by default, and a negative step lowers it). Duplicate and
/// ICloneable.Clone both return a separate counter with the same label and count.
/// </summary>
internal sealed class NamedCounter : System.ICloneable
{
  private readonly string label;

  private int value;

  internal NamedCounter(string label, int value)
  {
    this.label = label;
    this.value = value;
  }

  public string GetLabel()
  {
    return this.label;
  }

  public int GetValue()
  {
    return this.value;
  }

  object System.ICloneable.Clone()
  {
    return Duplicate();
  }

  internal void Reset()
  {
    this.Reset(0);
  }

  internal void Reset(int value)
  {
    this.value = value;
  }

  internal void Increment()
  {
    this.Increment(1);
  }

  internal void Increment(int step)
  {
    this.value += step;
  }

  internal NamedCounter Duplicate()
  {
    return new NamedCounter(this.label, this.value);
  }
}
