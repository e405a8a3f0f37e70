/// <summary>
/// Callback that receives one value of type T and returns nothing.
/// </summary>
internal delegate void ValueHandler2<T>(T value);
