/// <summary>
/// Immutable pair of integers that can be built only through Create, since the constructor is
/// private; First and Second return the stored values.
/// </summary>
internal sealed class IndexPair2
{
  private readonly int first;
  private readonly int second;

  private IndexPair2(int first, int second)
  {
    this.first = first;
    this.second = second;
  }

  internal static IndexPair2 Create(int first, int second) => new IndexPair2(first, second);

  internal int First() => this.first;

  internal int Second() => this.second;
}
