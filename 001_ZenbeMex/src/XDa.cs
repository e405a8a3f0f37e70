/*
 * The a method writes a's data to stream b with its first up to 32 bytes XORed against a GUID
 * derived from that data. It returns the GUID as an uppercased string. Because XOR undoes itself,
 * passing those scrambled bytes and that string to b restores them in place.
 */
using System;
using System.IO;

internal static class XDa
    {
        internal static string a(Bia a, Stream b)
        {
            byte[] data = a.g();

            if (data == null)
            {
                throw new ArgumentNullException(iEb.i(-613379597));
            }

            // The scrambling works on a copy, so the array returned by a.g() is left unchanged.
            byte[] header = new byte[Math.Min(data.Length, 32)];
            Array.Copy(data, header, header.Length);

            Guid guid = lg.h(new object[] { data });
            XDa.ScrambleWithGuid(header, guid);

            b.Write(header, 0, header.Length);
            // Bytes after the header are written as they are.
            b.Write(data, header.Length, a.g().Length - header.Length);

            return guid.ToString(iEb.i(-612983378)).ToUpper();
        }

        internal static void b(byte[] a, string b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(iEb.i(-613379616));
            }

            Guid guid = new Guid(b);

            XDa.ScrambleWithGuid(a, guid);
        }

        private static void ScrambleWithGuid(byte[] data, Guid guid)
        {
            int position = 0;
            byte[] guidBytes = Nc.Y(guid);
            for (int pass = 0; pass < 2; pass++)
            {
                // Walks the GUID bytes from last to first, twice. With 16 GUID bytes, positions 0
                // to 15 and then 16 to 31 each get bytes 15 down to 0. The loop stops early at the
                // end of the data.
                for (int index = guidBytes.Length - 1; index >= 0 && position < data.Length; index--)
                {
                    data[position++] ^= guidBytes[index];
                }
            }
        }
    }
