/// <summary>
/// Immutable pair of an index and a float error; GetRank returns the index and GetScore returns the
/// error.
/// </summary>
internal sealed class ScoredItem
{
    private readonly int indexOfNotMatchingPDU;
    private readonly float error;

    public ScoredItem(int index, float error)
    {
        indexOfNotMatchingPDU = index;
        this.error = error;
    }

    public int GetRank()
    {
        return indexOfNotMatchingPDU;
    }

    public float GetScore()
    {
        return error;
    }
}
