/// <summary>
/// Declares get and set access to one ElementNode2 value.
/// </summary>
internal interface IValueHolder3
{
    void SetValue(ElementNode2 value);
    ElementNode2 GetValue();
}
