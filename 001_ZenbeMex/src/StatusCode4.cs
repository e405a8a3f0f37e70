/// <summary>
/// Codes run on from StatusBase at 12288, so StatusCode13 is 12288 + 13 = 12301, while StatusCode42
/// is only 12292.
/// </summary>
internal enum StatusCode4
{
    StatusBase = 12288,
    StatusCode1 = 12289,
    StatusCode2 = 12290,
    StatusCode3 = 12291,
    StatusCode42 = 12292,
    StatusCode5 = 12293,
    StatusCode6 = 12294,
    StatusCode7 = 12295,
    StatusCode8 = 12296,
    StatusCode9 = 12297,
    StatusCode10 = 12298,
    StatusCode11 = 12299,
    StatusCode12 = 12300,
    StatusCode13 = 12301,
}
