/// <summary>
/// Holds a left and a right array of IScalable items, kept exactly as passed.
/// </summary>
internal sealed class ObjectPair
{
    internal IScalable[] RightItems;
    internal IScalable[] LeftItems;

    public ObjectPair(IScalable[] leftItems, IScalable[] rightItems)
    {
        LeftItems = leftItems;
        RightItems = rightItems;
    }
}
