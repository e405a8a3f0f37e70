/// <summary>
/// Three ushort-backed levels numbered from 1: Low, Medium and High; zero has no name.
/// </summary>
internal enum Level : ushort
{
    Low = 1,
    Medium,
    High
}
