/// <summary>
/// Contravariant handler taking two arguments, each of its own type.
/// </summary>
internal delegate void PairEventHandler<in T1, in T2>(T1 args, T2 details);
