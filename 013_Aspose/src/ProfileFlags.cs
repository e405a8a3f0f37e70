/// <summary>
/// Profile flag values; Flag5 is 5, the same bits as Flag1 and Flag4 together.
/// </summary>
internal enum ProfileFlags : uint
{
    Empty = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag4 = 4,
    Flag5 = 5,
}
