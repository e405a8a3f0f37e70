/// <summary>
/// Creates a value of whatever type T the caller asks for, through one generic method.
/// </summary>
internal interface IValueFactory2
{
    T Create<T>();
}
