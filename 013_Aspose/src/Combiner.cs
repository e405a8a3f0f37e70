/*
 * Generic delegate combining two arguments of possibly different types into one result.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal delegate TResult Combiner<T1, T2, TResult>(T1 arg1, T2 arg2);
