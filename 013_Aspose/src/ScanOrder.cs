/// <summary>
/// Four scan order options stored as the 16-bit values 1 through 4.
/// </summary>
internal enum ScanOrder : ushort
{
    Option1 = 1,
    Option2 = 2,
    Option3 = 3,
    Option4 = 4,
}
