/// <summary>
/// Two-valued output format enum, Ascii 0 and Binary 1; since enum fields default to 0, an unset
/// field means Ascii.
/// </summary>
[Label]
internal enum DumpFormat
{
    Ascii = 0,
    Binary = 1,
}
