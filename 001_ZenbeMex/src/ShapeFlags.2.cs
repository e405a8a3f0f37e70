/// <summary>
/// Each nonzero member is a single bit, so the flags combine with bitwise or.
/// </summary>
internal enum ShapeFlags
{
    None = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag2048 = 2048,
    Flag524288 = 524288,
}
