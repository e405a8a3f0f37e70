/// <summary>
/// Stores a single integer current index, exposed through a getter and a setter.
/// </summary>
internal sealed class SequenceIndexHolder : BrushData
{
    private int currentIndex;

    public int GetCurrentIndex()
    {
        return this.currentIndex;
    }

    public void SetCurrentIndex(int index)
    {
        this.currentIndex = index;
    }
}
