/// <summary>
/// Returns one held value as an untyped object.
/// </summary>
internal interface IValueHolder2
{
    object GetValue();
}
