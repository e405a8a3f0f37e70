/// <summary>
/// Answers how many items remain from a given index.
/// </summary>
internal interface IIndexReader
{
    int CountRemaining(int index);
}
