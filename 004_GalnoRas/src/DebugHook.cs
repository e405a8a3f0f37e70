/// <summary>
/// Delegate that maps one object instance to another object.
/// </summary>
internal delegate object DebugHook(object instance);
