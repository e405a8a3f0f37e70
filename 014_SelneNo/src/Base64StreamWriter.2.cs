/*
 * Encodes bytes supplied over several WriteBytes calls as one Base64 text written to a TextWriter.
 * Bytes that do not complete a 3-byte group are kept in pending until a later call fills the
 * group. FlushPending encodes what is left, with padding, and must follow the last write, or those
 * bytes are lost.
 */
using System;
using System.IO;

internal sealed class Base64StreamWriter
{
    private readonly TextWriter writer;
    /// <summary>
    /// Sized for the largest chunk: 57 input bytes encode to 57 / 3 * 4 = 76 characters.
    /// </summary>
    private readonly char[] charBuffer = new char[76];
    private byte[] pending;
    private int pendingCount;
    
    public Base64StreamWriter(TextWriter a)
    {
        ArgumentGuard.RequireNotNull(a, StringTable.GetString(1523550812));
        this.writer = a;
    }

    private void ValidateArguments(byte[] a, int b, int c)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523574360));
        }
        if (b < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523574349));
        }
        if (c < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523574326));
        }
        // Written as a subtraction so that b + c cannot overflow; an offset past the end also
        // fails here, since a.Length - b is then negative.
        if (c > (a.Length - b))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523574331));
        }
    }

    public void WriteBytes(byte[] a, int b, int c)
    {
        this.ValidateArguments(a, b, c);
        int g;
        if (this.pendingCount > 0)
        {
            if (this.FillPending(a, ref b, ref c))
            {
                return;
            }
            // The group is full at this point, so it is encoded before SaveRemainder overwrites
            // the pending array.
            g = Convert.ToBase64CharArray(this.pending, 0, 3, this.charBuffer, 0);
            this.WriteChars(this.charBuffer, 0, g);
        }
        this.SaveRemainder(a, b, ref c);
        int l = b + c;
        // Example: 1 pending byte plus 121 new ones gives 2 to finish the group and 119 remaining,
        // of which 2 are saved and 117 are written as chunks of 57, 57 and 3.
        int n = 0x39;
        while (b < l)
        {
            if ((b + n) > l)
            {
                n = l - b;
            }
            int o = Convert.ToBase64CharArray(a, b, n, this.charBuffer, 0);
            this.WriteChars(this.charBuffer, 0, o);
            b += n;
        }
    }

    private void SaveRemainder(byte[] a, int b, ref int c)
    {
        int g = c % 3;
        if (g > 0)
        {
            c = c - g;
            if (this.pending == null)
            {
                this.pending = new byte[3];
            }
            for (int l = 0; l < g; l++)
            {
                this.pending[l] = a[b + c + l];
            }
        }
        this.pendingCount = g;
    }
    
    private bool FillPending(byte[] a, ref int b, ref int c)
    {
        int g = this.pendingCount;
        while (g < 3 && c > 0)
        {
            this.pending[g++] = a[b++];
            c = c - 1;
        }
        if (c == 0 && g < 3)
        {
            this.pendingCount = g;
            return true;
        }
        return false;
    }
    
    public void FlushPending()
    {
        if (this.pendingCount > 0)
        {
            int written = Convert.ToBase64CharArray(this.pending, 0, this.pendingCount, this.charBuffer, 0);
            this.WriteChars(this.charBuffer, 0, written);
            this.pendingCount = 0;
        }
    }

    private void WriteChars(char[] a, int b, int c)
    {
        this.writer.Write(a, b, c);
    }
}
