/// <summary>
/// Receives a value of any type through SetValue.
/// </summary>
internal interface IValueSetter
{
    void SetValue(object value);
}
