/// <summary>
/// Contract that returns a single float through GetValue.
/// </summary>
internal interface IValueProvider
{
    float GetValue();
}
