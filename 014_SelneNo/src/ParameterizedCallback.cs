/// <summary>
/// Generic void callback taking six arguments, each typed by its own type parameter.
/// </summary>
internal delegate void ParameterizedCallback<T0, T1, T2, T3, T4, T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
