/*
 * Void callback taking an object and data; only the data parameter is contravariant.
 */
#nullable disable
internal delegate void PairCallback2<T0, in T1>(T0 obj, T1 data);
