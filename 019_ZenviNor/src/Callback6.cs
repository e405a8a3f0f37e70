/*
 * Delegate for callbacks that take six contravariant arguments and return nothing.
 */
#nullable disable
internal delegate void Callback6<in T0, in T1, in T2, in T3, in T4, in T5>(
T0 first,
T1 second,
T2 third,
T3 fourth,
T4 fifth,
T5 sixth);
