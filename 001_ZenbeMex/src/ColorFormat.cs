/// <summary>
/// Two formats with implicit values: RAW is 0 and RGB is 1.
/// </summary>
internal enum ColorFormat
{
    RAW,

    RGB
}
