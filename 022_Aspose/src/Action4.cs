/// <summary>
/// Callback that takes four values of independent generic types and returns nothing.
/// </summary>
internal delegate void Action4<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth);
