// An enum of the library; its members are the ones its files use.
internal enum ValueKind2
{
    None = 10,
    Average = 11,
    Count = 12,
    CountNums = 13,
    Max = 14,
    Min = 15,
    StdDev = 16,
    Sum = 17,
    Var = 18,
    Custom = 19,
    Kind0 = 0,
    Kind1 = 1,
    Kind2 = 2,
    Kind3 = 3,
    Kind4 = 4,
    Kind5 = 5,
    Kind6 = 6,
    Kind7 = 7,
    Kind8 = 8,
    Kind9 = 9
}
