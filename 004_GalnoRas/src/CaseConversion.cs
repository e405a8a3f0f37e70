/// <summary>
/// Byte-sized choice among lowercase, uppercase and capitalising only the first letter.
/// </summary>
internal enum CaseConversion : byte
{
    LowerCase,
    UpperCase,
    FirstLetterUpperCase
}
