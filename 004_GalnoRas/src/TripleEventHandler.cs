/// <summary>
/// Contravariant handler taking three arguments, each of its own type.
/// </summary>
internal delegate void TripleEventHandler<in T1, in T2, in T3>(T1 args, T2 details, T3 caption);
