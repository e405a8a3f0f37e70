/// <summary>
/// Delegate for a method that takes three generically typed arguments and returns nothing; the
/// arguments are named only by position.
/// </summary>
internal delegate void Callback<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
