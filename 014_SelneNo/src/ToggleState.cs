/*
 * Holds two flags and a size; setting the size also sets the capacity of the inherited item list.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class ToggleState : ListOwnerBase
{
    private bool isEnabled;
    private bool isVisible;
    private int size;
    public bool GetIsEnabled()
    {
        return isEnabled;
    }
    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }
    public bool GetIsVisible()
    {
        return isVisible;
    }
    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }
    public int GetSize()
    {
        return size;
    }
    public void SetSize(int value)
    {
        // size is stored before Capacity is set, so a negative value or one below the list's count
        // makes List<T> throw after size has already changed.
        List<ITextStyleNode> list = GetItems();
        size = value;
        list.Capacity = value;
    }
}
