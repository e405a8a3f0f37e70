/// <summary>
/// Navigable value node with next, previous, parent and sibling links, plus short, int, float and
/// string reads.
/// </summary>
internal interface IValueAccessor
{
    short GetShortValue();
    IValueAccessor GetNext();
    IValueAccessor GetPrevious();
    IValueAccessor GetParent();
    int GetIntValue();
    float GetFloatValue();
    string GetLabel();
    string GetTitle();
    IValueAccessor GetSibling();
    string GetDescription();
}
