/*
 * Choice of resampling filter, with Adaptive as the zero default.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ResampleFilter : int
{
    Adaptive = 0,
    Lanczos3 = 1,
    Wbrf2 = 2
}
