/// <summary>
/// Delegate that performs an action on four typed arguments and returns nothing.
/// </summary>
internal delegate void QuadAction<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
