/// <summary>
/// Keeps an int count, starting at zero, that Increment raises by one.
/// </summary>
internal sealed class ChangeCounter
{
  private int count;

  internal void Increment()
  {
    ++this.count;
  }

  internal int Value()
  {
    return this.count;
  }
}
