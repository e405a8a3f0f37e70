/*
 * Fills bodyBytes for a record with type code 39 from a NameEntry, in two passes. The first pass
 * computes the exact byte count, and the second pass writes the fields at a running offset. The
 * layout is: a 4-byte bjdr value, one byte from bjdz, a 4-byte bjep() minus 1, a string, a byte
 * array or 8 zero bytes, and the bjdy string. When bjem() is true and bjel() is false, four more
 * strings follow. BitConverter writes integers in the platform's byte order.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

internal sealed class RecordSerializer3 : RecordBase3 {
    internal RecordSerializer3()
    {
        typeCode = 39;
    }

    internal void Serialize(NameEntry a)
    {
        // 9 bytes cover the fixed header: 4 + 1 + 4.
        int num = 9;
        string text = a.bjed();
        if (text != null)
        {
            // Each string is sized as two bytes per character plus 4, and a null string as 4; for
            // example, "abc" takes 10. The write pass below advances by these same amounts.
            num += text.Length * 2 + 4;
        }
        else
        {
            num += 4;
        }
        // The array is copied before being sized and written. When it is absent, 8 bytes are
        // reserved instead.
        byte[] array = a.bjds();
        byte[] array2 = null;
        if (array != null)
        {
            array2 = new byte[array.Length];
            if (array2 != null)
            {
                Array.Copy(array, 0, array2, 0, array.Length);
                num += array2.Length;
            }
        }
        else
        {
            num += 8;
        }
        if (a.bjdy() != null)
        {
            num += a.bjdy().Length * 2 + 4;
        }
        else
        {
            num += 4;
        }
        // This condition must stay identical to the one at the write step, or the buffer size and
        // the written fields will disagree.
        if (a.bjem() && !a.bjel())
        {
            if (a.bjdt() != null)
            {
                num += a.bjdt().Length * 2 + 4;
            }
            else
            {
                num += 4;
            }
            if (a.bjdu() != null)
            {
                num += a.bjdu().Length * 2 + 4;
            }
            else
            {
                num += 4;
            }
            if (a.bjdv() != null)
            {
                num += a.bjdv().Length * 2 + 4;
            }
            else
            {
                num += 4;
            }
            if (a.bjdw() != null)
            {
                num += a.bjdw().Length * 2 + 4;
            }
            else
            {
                num += 4;
            }
        }
        bodyBytes = new byte[num];
        Array.Copy(BitConverter.GetBytes((int)a.bjdr()), 0, bodyBytes, 0, 4);
        bodyBytes[4] = a.bjdz();
        // Stores bjep() minus one, so a value of 1 is written as 0.
        Array.Copy(BitConverter.GetBytes(a.bjep() - 1), 0, bodyBytes, 5, 4);
        int num2 = 9;
        num2 = BinaryCodec.WriteString(bodyBytes, num2, text);
        if (array2 != null)
        {
            Array.Copy(array2, 0, bodyBytes, num2, array2.Length);
            num2 += array2.Length;
        }
        else
        {
            // Skipping ahead leaves the 8 reserved bytes as zero, since a new byte array starts
            // zeroed.
            num2 += 8;
        }
        num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, a.bjdy());
        if (a.bjem() && !a.bjel())
        {
            num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, a.bjdt());
            num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, a.bjdu());
            num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, a.bjdv());
            num2 = BinaryCodec.WriteNullableString(bodyBytes, num2, a.bjdw());
        }
    }
}
