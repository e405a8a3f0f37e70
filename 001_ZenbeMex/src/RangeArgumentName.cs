/// <summary>
/// Nine lowercase names numbered 0 to 8 without gaps.
/// </summary>
internal enum RangeArgumentName : int {
    value = 0,
    settings = 1,
    output = 2,
    other = 3,
    allowedRanges = 4,
    characters = 5,
    codePoints = 6,
    range = 7,
    ranges = 8,
}
