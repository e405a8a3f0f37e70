/// <summary>
/// Supplies a single value as an object.
/// </summary>
internal interface IValueProvider
{
    object Value();
}
