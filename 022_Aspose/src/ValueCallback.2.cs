/// <summary>
/// Callback that receives one value of type T and returns no result.
/// </summary>
internal delegate void ValueCallback<T>(T value);
