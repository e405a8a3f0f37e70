/// <summary>
/// Fifteen lowercase names numbered 0 to 14 without gaps; ToString yields each name exactly as
/// written, such as "startIndex".
/// </summary>
internal enum ArgumentName : int {
    length = 0,
    start = 1,
    minimumBufferSize = 2,
    elementIndex = 3,
    comparable = 4,
    comparer = 5,
    destination = 6,
    offset = 7,
    startSegment = 8,
    endSegment = 9,
    startIndex = 10,
    endIndex = 11,
    array = 12,
    culture = 13,
    manager = 14,
}
