/// <summary>
/// Delegate that takes any number of object arguments and returns an EmptyMarker5 array.
/// </summary>
internal delegate EmptyMarker5[] ProviderCallback(params object[] args);
