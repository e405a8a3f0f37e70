/// <summary>
/// Void callback that receives one value of generic type T.
/// </summary>
internal delegate void ValueHandler<T>(T value);
