/// <summary>
/// Backed by uint and numbered from one, so a default value of zero names no member.
/// </summary>
internal enum RegionCombineMode : uint
{
    And = 1,
    Or = 2,
    Xor = 3,
    Diff = 4,
    Copy = 5,
}
