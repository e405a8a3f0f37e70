/*
 * Holds a primary byte buffer copied from the constructor's input, a secondary buffer of UTF-16
 * text, two ByteBlockState targets, a running byte and a counter. AppendUnicodeText grows the
 * secondary buffer and advances the counter and byte. FlushPending walks the primary buffer from
 * its end against the secondary target's ints and reports differences to Diagnostics3.
 * FlushPending reads secondaryTarget whenever the primary buffer holds bytes, so
 * SetSecondaryTarget has to run before it.
 */
using System.IO;

internal sealed class BlockWriter
{
    private byte currentByte;
    private byte[] flagBytes;
    private int counter;
    private ByteBlockState primaryTarget;
    private ByteBlockState secondaryTarget;
    private MemoryStream primaryBuffer = new MemoryStream();
    /// <summary>
    /// Stays 255 unless the constructor or LoadSamples replaces it.
    /// </summary>
    private byte fallbackByte = 255;
    private MemoryStream secondaryBuffer = new MemoryStream();

    internal BlockWriter(ByteBlockState state, byte[] buffer, bool reading, bool writing)
    {
        // The first two input bytes are taken only when exactly one of reading and writing is set,
        // so the buffer then needs at least two bytes.
        if (writing != reading)
        {
            currentByte = buffer[0];
            fallbackByte = buffer[1];
        }

        primaryBuffer.Write(buffer, 0, buffer.Length);
        // The counter starts at 10 only when the first input byte has bit 7 set; otherwise it
        // stays 0.
        if (BuildFlagBytes(buffer))
        {
            counter = 10;
        }

        if (!state.GetHasNonAsciiBytes()) state.ComputeOffset(0);
        primaryTarget = state;
    }

    internal MemoryStream GetPrimaryBuffer()
    {
        return this.primaryBuffer;
    }

    internal byte GetCurrentByte()
    {
        return this.currentByte;
    }

    internal byte GetFallbackByte()
    {
        return this.fallbackByte;
    }

    internal MemoryStream GetSecondaryBuffer()
    {
        return this.secondaryBuffer;
    }

    internal ByteBlockState GetPrimaryTarget()
    {
        return this.primaryTarget;
    }

    internal ByteBlockState GetSecondaryTarget()
    {
        return this.secondaryTarget;
    }

    /// <summary>
    /// Each flag keeps bit 7 of its source byte and always has bit 1 set, so 0xC5 gives 0x82 and
    /// 0x41 gives 0x02.
    /// </summary>
    internal bool BuildFlagBytes(byte[] buffer)
    {
        this.flagBytes = new byte[buffer.Length];
        for (var i = 0; i < buffer.Length; i++)
        {
            this.flagBytes[i] = (byte)(buffer[i] & 128);
            this.flagBytes[i] |= 2;
        }

        return ((this.flagBytes[0] & 128) == 128);
    }

    internal bool AppendUnicodeText(byte[] data, string symbol)
    {
        data = System.Text.Encoding.Unicode.GetBytes(symbol);
        this.secondaryBuffer.Write(data, 0, data.Length);
        this.AdvanceCounter();
        // UTF-16 uses two bytes per char, so the result stays true until about eight chars have
        // accumulated.
        if (this.secondaryBuffer.Length < 16)
        {
            return true;
        }
        return false;
    }

    internal ByteBlockState SetSecondaryTarget(int[] tableIndex, ByteBlockState target)
    {
        secondaryTarget = target;
        return primaryTarget;
    }

    internal void FlushPending(bool reading)
    {
        if (reading)
        {
            this.currentByte = 0;
        }

        if (this.primaryBuffer.Length > 0)
        {
            // Covers the last half plus one bytes: a length of 6 gives 4 steps, over indices 5
            // down to 2.
            int size = (int)this.primaryBuffer.Length / 2 + 1;
            byte[] packedByteArray = this.primaryBuffer.ToArray();
            if (Diagnostics3.GetStatus() == 0xff)
            {
                Diagnostics3.SetStatus(0x80);
            }

            int j = packedByteArray.Length - 1;
            for (int i = 0; i < size; i++)
            {
                if (packedByteArray[j] == 255)
                {
                    this.counter++;
                }

                // Only the low 8 bits of each int are compared, and the target's int array must
                // reach the primary buffer's last index.
                if (packedByteArray[j] != (byte)secondaryTarget.GetDataInts()[j])
                {
                    Diagnostics3.ReportMismatch(0x80);
                }

                j--;
            }
        }
    }

    internal void LoadSamples(string filename, bool writing)
    {
        StreamValidator g = new StreamValidator(this);
        int[] temp = g.ValidateStream(5, 5);
        if (temp.Length >= 10)
        {
            fallbackByte = (byte)temp[9];
        }
    }

    /// <summary>
    /// The counter climbs by 5 until it is exactly 10 and then stays there, so from 0 it goes to 5
    /// and then 10; the byte wraps from 0 to 255.
    /// </summary>
    private void AdvanceCounter()
    {
        if (this.counter != 10)
        {
            this.counter += 5;
        }
        this.currentByte--;
    }
}
