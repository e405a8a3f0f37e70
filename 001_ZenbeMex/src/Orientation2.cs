/// <summary>
/// Eight consecutive orientation codes, Orient0 through Orient7, valued 0 to 7.
/// </summary>
internal enum Orientation2
{
    Orient0 = 0,
    Orient1 = 1,
    Orient2 = 2,
    Orient3 = 3,
    Orient4 = 4,
    Orient5 = 5,
    Orient6 = 6,
    Orient7 = 7,
}
