/*
 * Builds a record of kind 2190 whose payload is a 20-byte fixed header followed by the UTF-16
 * style name and then the UTF-16 custom name, each present only when non-null, with their
 * character counts stored in bytes 16 and 18.
 */
using System;
using System.Text;

internal sealed class NameRecord : PayloadRecord
{
    internal NameRecord(StyleCollection styles)
        : base()
    {
        SetKind((short)2190);
        SetSize((short)20);
        if (styles.ResolveStyleName() != null)
        {
            // Each character adds two bytes, so a 3-character style name makes the size 26.
            SetSize((short)(GetSize() + (short)(styles.ResolveStyleName().Length * 2)));
        }
        if (styles.GetCustomName() != null)
        {
            SetSize((short)(GetSize() + (short)(styles.GetCustomName().Length * 2)));
        }
        payload = new byte[GetSize()];
        // Bytes 0 and 1 hold 142 + 8 × 256 = 2190, the record kind in little-endian order.
        payload[0] = 142;
        payload[1] = 8;
        Array.Copy(BitConverter.GetBytes(styles.Count + 144), 0, payload, 12, 4);
        int offset = 20;
        if (styles.ResolveStyleName() != null)
        {
            payload[16] = (byte)styles.ResolveStyleName().Length;
            byte[] styleNameBytes = Encoding.Unicode.GetBytes(styles.ResolveStyleName());
            Array.Copy(styleNameBytes, 0, payload, offset, styleNameBytes.Length);
            offset += styleNameBytes.Length;
        }
        if (styles.GetCustomName() != null)
        {
            payload[18] = (byte)styles.GetCustomName().Length;
            byte[] customNameBytes = Encoding.Unicode.GetBytes(styles.GetCustomName());
            Array.Copy(customNameBytes, 0, payload, offset, customNameBytes.Length);
        }
    }
}
