/// <summary>
/// Twelve consecutive categories numbered 0 through 11; Category22 holds the value 2, not 22.
/// </summary>
internal enum Category2
{
    Category0 = 0,
    Category1 = 1,
    Category22 = 2,
    Category3 = 3,
    Category4 = 4,
    Category5 = 5,
    Category6 = 6,
    Category7 = 7,
    Category8 = 8,
    Category9 = 9,
    Category10 = 10,
    Category11 = 11,
}
