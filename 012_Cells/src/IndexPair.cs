/*
 * Stores two integers in mutable fields set by the constructor.
 */
#nullable disable
internal sealed class IndexPair
{
  internal int First;
  internal int Second;

  internal IndexPair(int first, int second)
  {
    this.First = first;
    this.Second = second;
  }
}
