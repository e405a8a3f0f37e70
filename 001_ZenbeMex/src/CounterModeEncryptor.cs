/*
 * Turns an 8-byte block cipher into a counter-style keystream transform. Initialize loads the IV
 * into the counter and sets up the wrapped cipher. The first ProcessBlock encrypts that counter to
 * seed two 32-bit words. Each block then adds fixed constants to both words, writes them back as
 * the counter, encrypts it and XORs the result with the input, so encrypting and decrypting are
 * the same call.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CounterModeEncryptor : IStreamChain, IStreamDecoder
{
    private byte[] iv;

    private byte[] counter;

    private byte[] keyStream;

    private readonly int blockSize;

    private readonly IStreamDecoder cipher;

    private int lowWord;

    private int highWord;

    private bool firstBlock = true;

    public CounterModeEncryptor(IStreamDecoder d)
    {
        cipher = d;
        blockSize = d.Size();
        // Any other block size throws, so every buffer below is exactly 8 bytes.
        if (blockSize != 8)
        {
            throw new ArgumentException(StringTable.cgza(1246154942));
        }

        iv = new byte[d.Size()];
        counter = new byte[d.Size()];
        keyStream = new byte[d.Size()];
    }

    [SpecialName]
    public IStreamDecoder Next()
    {
        return cipher;
    }

    public void Initialize(bool d, ICipherParameters2 e)
    {
        firstBlock = true;
        lowWord = 0;
        highWord = 0;
        if (e is AesKey key)
        {
            byte[] array = key.azmz();
            if (array.Length < iv.Length)
            {
                Array.Copy(array, 0, iv, iv.Length - array.Length, array.Length);
                for (int i = 0; i < iv.Length - array.Length; i++)
                {
                    iv[i] = 0;
                }
            }
            else
            {
                Array.Copy(array, 0, iv, 0, iv.Length);
            }

            e = key.aznb();
        }

        // Counter must hold the IV before the first ProcessBlock, which encrypts it to seed the
        // two words.
        Advance();
        if (e != null)
        {
            // The cipher is always set up for encryption whatever d says; a null key leaves its
            // earlier setup in place.
            cipher.Initialize(true, e);
        }
    }

    [SpecialName]
    public string AlgorithmName()
    {
        return cipher.AlgorithmName() + StringTable.cgza(1246154901);
    }

    [SpecialName]
    public bool HasNext()
    {
        return true;
    }

    public int Size()
    {
        return blockSize;
    }

    public int ProcessBlock(byte[] d, int e, byte[] x, int y)
    {
        ArgumentChecker.efme(d, e, blockSize, StringTable.cgza(1247082355));
        ArgumentChecker.efmf(x, y, blockSize, StringTable.cgza(1247080644));
        if (firstBlock)
        {
            firstBlock = false;
            cipher.ProcessBlock(counter, 0, keyStream, 0);
            lowWord = (int)ByteWordConverter.bxnm(keyStream, 0);
            highWord = (int)ByteWordConverter.bxnm(keyStream, 4);
        }

        lowWord += 16843009;
        highWord += 16843012;
        // Handles unsigned wrap: 0xFFFFFFFF plus 16843012 wraps to 16843011, which this bumps to
        // 16843012.
        if (highWord < 16843012 && highWord > 0)
        {
            highWord++;
        }

        ByteWordConverter.bxni((uint)lowWord, counter, 0);
        ByteWordConverter.bxni((uint)highWord, counter, 4);
        cipher.ProcessBlock(counter, 0, keyStream, 0);
        for (int i = 0; i < blockSize; i++)
        {
            x[y + i] = (byte)(keyStream[i] ^ d[e + i]);
        }

        // With counter and block both 8 bytes, the first copy moves nothing and the second leaves
        // the last keystream in counter.
        Array.Copy(counter, blockSize, counter, 0, counter.Length - blockSize);
        Array.Copy(keyStream, 0, counter, counter.Length - blockSize, blockSize);
        return blockSize;
    }

    public void Advance()
    {
        Array.Copy(iv, 0, counter, 0, iv.Length);
    }
}
