/// <summary>
/// Sets an object value together with a boolean flag.
/// </summary>
internal interface IValueSetter
{
    void SetValue(object value, bool flag);
}
