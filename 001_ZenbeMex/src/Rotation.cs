/// <summary>
/// Eight consecutive turn codes, Turn0 through Turn7, valued 0 to 7.
/// </summary>
internal enum Rotation
{
    Turn0 = 0,
    Turn1 = 1,
    Turn2 = 2,
    Turn3 = 3,
    Turn4 = 4,
    Turn5 = 5,
    Turn6 = 6,
    Turn7 = 7,
}
