/// <summary>
/// Reads the value of a registered property.
/// </summary>
internal delegate T PropertyGetter<T>();
