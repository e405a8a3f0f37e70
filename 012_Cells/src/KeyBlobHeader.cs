/*
 * Builds a record of kind 4119 with a six-byte payload. Bytes 0–1 hold the negated first value and
 * bytes 2–3 hold the second value, each as a 16-bit integer. Byte 4 gets a code chosen from a
 * build option, and byte 5 stays zero.
 */
using System;

internal sealed class KeyBlobHeader : PayloadRecord
{
    internal KeyBlobHeader(int first, int second)
    {
        SetKind(4119);
        SetSize(6);
        payload = new byte[6];
        // BitConverter writes in the machine's byte order. On little-endian hardware first = 5
        // becomes −5 and is stored as FB FF.
        Array.Copy(
            BitConverter.GetBytes((short)(-first)), 0, payload, 0, 2);
        Array.Copy(BitConverter.GetBytes((short)second), 0, payload, 2,
            2);
    }

    internal void SetAlgorithm(BuildOptions option, bool flag)
    {
        // Options are grouped onto the codes 1, 2, 3, 6 and 7. An option not listed leaves byte 4
        // as it was, so the flag below is ORed into the earlier value.
        switch ((int)option)
        {
            case 15:
            case 19:
                payload[4] = 2;
                break;
            case 16:
            case 20:
                payload[4] = 6;
                break;
            case 6:
            case 9:
                payload[4] = 1;
                break;
            case 7:
            case 10:
                payload[4] = 3;
                break;
            case 8:
            case 11:
                payload[4] = 7;
                break;
            case 29:
                payload[4] = 2;
                break;
            case 30:
                payload[4] = 6;
                break;
            case 31:
                payload[4] = 1;
                break;
            case 32:
                payload[4] = 3;
                break;
            case 33:
                payload[4] = 7;
                break;
            case 51:
            case 22:
                payload[4] = 2;
                break;
            case 52:
            case 23:
                payload[4] = 6;
                break;
            case 53:
            case 24:
                payload[4] = 1;
                break;
            case 54:
            case 25:
                payload[4] = 3;
                break;
            case 55:
            case 26:
                payload[4] = 7;
                break;
        }

        // The flag sets bit 0x08 on top of the code. For example, option 16 with the flag gives 6
        // | 8 = 14.
        if (flag)
        {
            payload[4] |= 8;
        }
    }
}
