/// <summary>
/// Holds three integer counts and an index array as plain fields on a NodeBase3 node. No setter
/// validates its input, and SetIndices stores the array reference it receives, so later changes to
/// that array show through GetIndices.
/// </summary>
internal sealed class NumericRecord : NodeBase3
{
    private int firstCount;

    private int secondCount;

    private int thirdCount;

    private int[] indices;

    public int GetFirstCount()
    {
        return firstCount;
    }

    public void SetFirstCount(int value)
    {
        firstCount = value;
    }

    public int GetSecondCount()
    {
        return secondCount;
    }

    public void SetSecondCount(int value)
    {
        secondCount = value;
    }

    public int GetThirdCount()
    {
        return thirdCount;
    }

    public void SetThirdCount(int value)
    {
        thirdCount = value;
    }

    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }
}
