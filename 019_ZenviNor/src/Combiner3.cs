/*
 * Delegate that merges two contravariant inputs into one covariant result value.
 */
#nullable disable
internal delegate T2 Combiner3<in T0, in T1, out T2>(T0 a, T1 b);
