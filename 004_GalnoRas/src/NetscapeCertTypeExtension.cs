/*
 * Renders the first byte of the bit string's data as hexadecimal text.
 */
using System;

internal sealed class NetscapeCertTypeExtension : DerBitString
{
    public override String ToString()
    {
        Byte[] data = this.GetBytes3();
        // A byte of 0x05 prints as "0x5", with no zero padding.
        int value = data[0] & 0xFF;
        return "NetscapeCertType: 0x" + value.ToString("X");
    }
}
