/// <summary>
/// Delegate that performs an action on six typed arguments and returns nothing.
/// </summary>
internal delegate void SextupleAction<T1, T2, T3, T4, T5, T6>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
