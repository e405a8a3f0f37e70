/// <summary>
/// Makes a copy of a held value and returns it as object.
/// </summary>
internal interface IValueHolder2
{
    object CreateCopy();
}
