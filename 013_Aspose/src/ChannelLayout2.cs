/// <summary>
/// Names two channel layouts, stored as the 16-bit values 1 and 2.
/// </summary>
internal enum ChannelLayout2 : ushort
{
    First = 1,
    Second = 2,
}
