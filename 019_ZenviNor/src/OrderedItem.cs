/// <summary>
/// Abstract item container implementing IIndexedLayout that keeps an integer index and a
/// PageSetupState layout behind plain get and set pairs. The setters store any value, including a
/// negative index or a null layout, without checks.
/// </summary>
internal abstract class OrderedItem : ItemContainer, IIndexedLayout
{
    private int index;
    private PageSetupState layout;

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndex()
    {
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        this.index = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public PageSetupState GetLayout()
    {
        return this.layout;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLayout(PageSetupState value)
    {
        this.layout = value;
    }
}
