/*
 * Reads an entire TextReader into charBuffer and sets charCount to the number of characters read;
 * the reader is closed afterwards, even on error.
 */
using System;
using System.IO;

internal class LineReaderBase : TextSourceBase
{
    public static readonly int DefaultChunkSize = 1024;
    public static readonly int DefaultBufferSize = 1024;

    public virtual void ReadAll(System.IO.TextReader a, int b, int c)
    {
        if (a == null)
        {
            return;
        }

        if (b <= 0)
        {
            b = DefaultBufferSize;
        }

        if (c <= 0)
        {
            c = DefaultChunkSize;
        }

        try
        {
            charBuffer = new char[b];
            int g = 0;
            int i = 0;
            do
            {
                // Doubles the buffer until the next chunk fits. For example, with sizes 1024 and
                // 1024 and a first read of 1024, i becomes 1024 and the buffer grows to 2048.
                while (i + c > charBuffer.Length)
                {
                    char[] j = new char[charBuffer.Length * 2];
                    System.Array.Copy(charBuffer, 0, j, 0, charBuffer.Length);
                    charBuffer = j;
                }

                g = a.Read(charBuffer, i, c);
                i += g;
            }
            while (g != 0);

            charCount = i;
        }
        finally
        {
            // Only reached for a non-null reader; a null reader returns early and is not closed.
            a.Close();
        }
    }
}
