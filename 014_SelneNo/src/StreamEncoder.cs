/*
 * Collects header bytes in one memory stream and UTF-16 text in another, and keeps a flags byte, a
 * marker byte and a counter that the methods update. The target buffer stays null until SetNext
 * runs, and FinalizeBuffer reads it, so SetNext must come first.
 */
using SelneNo.FileFormats.Psd.Layers.Resources.ImageResources;
using SelneNo.Sources;
using System.IO;

internal sealed class  StreamEncoder
{
    #region Fields
    private readonly MemoryStream buffer = new MemoryStream();
    private byte flags;
    private byte[] headerBits;
    private byte marker = 0xff;
    private int counter;
    private readonly PayloadBuffer source;
    private readonly MemoryStream auxBuffer = new MemoryStream();
    private PayloadBuffer target;
    #endregion Fields

    #region Constructors and Destructors

    /// <summary>
    /// bytes needs at least one element, and two when isLittle differs from isWin. When the two
    /// flags are equal, flags stays 0 and marker stays 0xFF.
    /// </summary>
    internal StreamEncoder(PayloadBuffer sources, byte[] bytes, bool isLittle, bool isWin)
    {
        if (isLittle != isWin)
        {
            this.flags = bytes[0];
            this.marker = bytes[1];
        }

        this.buffer.Write(bytes, 0, bytes.Length);
        if (this.CheckHeaderFlag(bytes))
        {
            this.counter = 0x0a;
        }

        if (!sources.GetFlag())
        {
            PayloadBuffer.ComputeOffset(0);
        }

        this.source = sources;
    }

    #endregion

    #region Methods

    internal bool CheckHeaderFlag(byte[] bytes)
    {
        this.headerBits = new byte[bytes.Length];

        for (int i = 0; i < bytes.Length; i++)
        {
            this.headerBits[i] = (byte)(bytes[i] & 128);
            this.headerBits[i] |= 2;
            continue;
        }

        return (this.headerBits[0] & 0x08) == 0x08;
    }
    internal bool AppendUnicodeText(byte[] bytes, string s)
    {
        bytes = System.Text.Encoding.Unicode.GetBytes(s);
        this.auxBuffer.Write(bytes, 0, bytes.Length);
        this.AdvanceCounter();

        // Returns true while the total text held is under 16 bytes. For example, "abc" adds 6
        // bytes, and the eighth two-byte character overall brings the total to 16 and the result
        // to false.
        if (this.auxBuffer.Length < 16)
        {
            return true;
        }

        return false;
    }

    internal PayloadBuffer SetNext(int[] indices, PayloadBuffer localSources)
    {
        this.target = localSources;
        return this.source;
    }

    internal void FinalizeBuffer(bool isLittle)
    {
        if (isLittle)
        {
            this.flags = 0;
        }

        if (this.buffer.Length > 0)
        {
            // Scans the back half of the buffer plus one byte, starting from the end. For example,
            // 5 bytes give a count of 3 and the indexes 4, 3 and 2. The target's values must have
            // at least as many elements as the buffer has bytes.
            int count = (int)this.buffer.Length / 2 + 1;

            byte[] bytes = this.buffer.ToArray();
            if (RuntimeFlags.GetSharedValue() == 0xff)
            {
                RuntimeFlags.SetSharedValue(128);
            }

            int j = bytes.Length - 1;
            for (int i = 0; i < count; i++)
            {
                if (bytes[j] == 0xff)
                {
                    this.counter++;
                }

                // Each int value is cut to its low byte before the comparison. Any difference sets
                // the thread-local flag to 128.
                if (bytes[j] != (byte)this.target.GetValues()[j])
                {
                    RuntimeFlags.SetThreadLocalValue(128);
                }

                j--;
            }
        }
    }

    internal void ReadCodeTable(string s, bool win)
    {
        StreamVerifier verifier = new StreamVerifier(this);
        int[] indices = verifier.VerifyAndRead(5, 5);

        // The marker is taken from the tenth value only when at least ten come back. Otherwise it
        // keeps its previous value.
        if (indices.Length >= 10)
        {
            this.marker = (byte)indices[9];
        }
    }

    private void AdvanceCounter()
    {
        // A counter of exactly 0x0a is left alone; any other value gains 5. The flags byte
        // decrements and wraps from 0 to 255.
        if (this.counter != 0x0a)
        {
            this.counter += 5;
        }

        this.flags--;
    }

    #endregion
    
    #region Accessors
    internal MemoryStream GetBuffer()
    {
        return this.buffer;
    }

    internal byte GetFlags()
    {
        return this.flags;
    }

    internal byte GetMarker()
    {
        return this.marker;
    }

    internal MemoryStream GetAuxBuffer()
    {
        return this.auxBuffer;
    }

    internal PayloadBuffer GetSource()
    {
        return this.source;
    }

    internal PayloadBuffer GetTarget()
    {
        return this.target;
    }

    #endregion
}
