/*
 * Holds two bytes in declaration order, with the sequential layout keeping that order in memory,
 * and reads or writes each byte through its own get and set pair.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct BytePair
{
    private byte _firstByte;
    private byte _secondByte;

    public byte GetFirstByte()
    {
        return _firstByte;
    }

    public void SetFirstByte(byte value)
    {
        _firstByte = value;
    }

    public byte GetSecondByte()
    {
        return _secondByte;
    }

    public void SetSecondByte(byte value)
    {
        _secondByte = value;
    }
}
