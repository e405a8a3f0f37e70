/*
 * XORs data with a keystream, so the same call encrypts and decrypts. Configure takes the key from
 * a ByteBlock's inner ByteBuffer6 and the IV from the block itself. Initialize expands both into
 * two 1024-word tables. Each NextWord call updates one table entry and yields a word, which
 * NextByte splits into four bytes, so the output depends on every byte processed since the last
 * Configure or Reset.
 */
using System;

internal sealed class StreamCipher : CipherBase
{
    public StreamCipher()
    {
        this.tableP = new UInt32[1024];
        this.tableQ = new UInt32[1024];
        this.keyStreamBytes = new Byte[4];
    }

    private UInt32 NextWord()
    {
        // counter runs from 0 to 2047: the first 1024 steps update tableP using tableQ for
        // lookups, the next 1024 steps do the reverse, and the mask keeps index inside a table.
        UInt32 index = this.counter & 1023U;
        UInt32 result;
        if (this.counter < 1024U)
        {
            // The mask wraps offsets, so at index 2 the term index - 3 is -1 and reads entry 1023.
            UInt32 x = this.tableP[(Int32)index - 3 & 1023];
            UInt32 y = this.tableP[(Int32)index - 1023 & 1023];
            this.tableP[(Int32)index] += this.tableP[(Int32)index - 10 & 1023] + (BitCounter.beax(x, 10) ^ BitCounter.beax(y, 23)) + this.tableQ[(Int32)(x ^ y) & 1023];
            x = this.tableP[(Int32)index - 12 & 1023];
            // Each byte of x picks an entry in a different 256-word quarter of tableQ. Because +
            // binds tighter than ^, the four entries are summed and then XORed with the updated
            // entry.
            result = this.tableQ[(Int32)(x & 255)] + this.tableQ[(Int32)(x >> 8 & 255) + 256] + this.tableQ[(Int32)(x >> 16 & 255) + 512] + this.tableQ[(Int32)(x >> 24 & 255) + 768] ^ this.tableP[(Int32)index];
        }
        else
        {
            UInt32 x = this.tableQ[(Int32)index - 3 & 1023];
            UInt32 y = this.tableQ[(Int32)index - 1023 & 1023];
            this.tableQ[(Int32)index] += this.tableQ[(Int32)index - 10 & 1023] + (BitCounter.beax(x, 10) ^ BitCounter.beax(y, 23)) + this.tableP[(Int32)(x ^ y) & 1023];
            x = this.tableQ[(Int32)index - 12 & 1023];
            result = this.tableP[(Int32)(x & 255)] + this.tableP[(Int32)(x >> 8 & 255) + 256] + this.tableP[(Int32)(x >> 16 & 255) + 512] + this.tableP[(Int32)(x >> 24 & 255) + 768] ^ this.tableQ[(Int32)index];
        }
        this.counter = (this.counter + 1U & 2047U);
        return result;
    }

    private void Initialize()
    {
        if (this.key.Length != 32 && this.key.Length != 16)
        {
            throw new ArgumentException(StringTable.cgza(1246165337));
        }
        if (this.iv.Length < 16)
        {
            throw new ArgumentException(StringTable.cgza(1246165297));
        }
        // A 16-byte key is written twice to fill 32 bytes.
        if (this.key.Length != 32)
        {
            Byte[] array = new Byte[32];
            Array.Copy(this.key, 0, array, 0, this.key.Length);
            Array.Copy(this.key, 0, array, 16, this.key.Length);
            this.key = array;
        }
        // A shorter IV is extended with its own leading bytes, so a 20-byte IV gets bytes 0 to 11
        // copied to positions 20 to 31.
        if (this.iv.Length < 32)
        {
            Byte[] array2 = new Byte[32];
            Array.Copy(this.iv, 0, array2, 0, this.iv.Length);
            Array.Copy(this.iv, 0, array2, this.iv.Length, array2.Length - this.iv.Length);
            this.iv = array2;
        }
        this.byteIndex = 0;
        this.counter = 0U;
        UInt32[] words = new UInt32[2560];
        ByteConverter.bxnj(this.key, 0, words, 0, 8);
        ByteConverter.bxnj(this.iv, 0, words, 8, 8);
        // Words 0 to 15 hold the key and then the IV. Each later word mixes four earlier ones plus
        // its index i, and only words 512 onward are copied into the tables.
        for (UInt32 i = 16U; i < 2560U; i += 1U)
        {
            UInt32 a = words[(Int32)i - 2];
            UInt32 b = words[(Int32)i - 15];
            words[(Int32)i] = (BitCounter.beax(a, 17) ^ BitCounter.beax(a, 19) ^ a >> 10) + words[(Int32)i - 7] + (BitCounter.beax(b, 7) ^ BitCounter.beax(b, 18) ^ b >> 3) + words[(Int32)i - 16] + i;
        }
        Array.Copy(words, 512, this.tableP, 0, 1024);
        Array.Copy(words, 1536, this.tableQ, 0, 1024);
        // 4096 warm-up steps make two full 2048-step cycles before any output, and the counter
        // reset makes output start at step 0.
        for (Int32 i = 0; i < 4096; i++)
        {
            this.NextWord();
        }
        this.counter = 0U;
    }

    public String AlgorithmName
    {
        get { return StringTable.cgza(1246165261); }
    }

    public void Configure(Boolean d, BinaryItemBase e)
    {
        ByteBlock block = e as ByteBlock;
        if (block == null)
        {
            throw new ArgumentException(StringTable.cgza(1246165240));
        }
        ByteBuffer6 buffer = block.GetInner() as ByteBuffer6;
        if (buffer == null)
        {
            throw new ArgumentException(StringTable.cgza(1246165192) + TypeNamer.bsgm(e), StringTable.cgza(1246165144));
        }
        this.key = buffer.ToArray();
        this.iv = block.ToArray();
        this.Initialize();
        this.initialized = true;
    }

    private Byte NextByte()
    {
        // A new word is drawn only after all four bytes of the previous one are used, as byteIndex
        // cycles from 0 to 3.
        if (this.byteIndex == 0)
        {
            ByteConverter.bxni(this.NextWord(), this.keyStreamBytes);
        }
        Byte result = this.keyStreamBytes[this.byteIndex];
        this.byteIndex = (this.byteIndex + 1 & 3);
        return result;
    }

    public void Transform(Byte[] d, Int32 e, Int32 x, Byte[] y, Int32 outOffset)
    {
        if (!this.initialized)
        {
            throw new InvalidOperationException(this.AlgorithmName + StringTable.cgza(1246036669));
        }
        ValidationHelper.ThrowIfCorruptRange(d, e, x, StringTable.cgza(1247082355));
        ValidationHelper.ThrowIfUnsupportedRange(y, outOffset, x, StringTable.cgza(1247080644));
        for (Int32 i = 0; i < x; i++)
        {
            y[outOffset + i] = (Byte)(d[e + i] ^ this.NextByte());
        }
    }

    public void Reset()
    {
        this.Initialize();
    }

    public Byte TransformByte(Byte d)
    {
        return (Byte)(d ^ this.NextByte());
    }

    private UInt32 counter;
    private Boolean initialized;
    private readonly UInt32[] tableP;

    private readonly UInt32[] tableQ;
    private Byte[] key;

    private Byte[] iv;
    private Int32 byteIndex;

    private readonly Byte[] keyStreamBytes;
}
