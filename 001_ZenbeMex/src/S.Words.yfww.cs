/// <summary>
/// ICounterSet extension that tests a start and end pair and finds an index for a value.
/// </summary>
internal interface IRangeChecker : ICounterSet
{
  bool IsValidPair(int start, int end);

  int GetIndexOf(int value);
}
