/*
 * Performs single-block transforms through the Windows CNG key storage API. The constructor opens
 * a storage provider, serializes the key pair into a blob behind a fixed header and imports it.
 * Encrypt zero-pads one input block, runs it through the imported key and copies out the tail of
 * the result. TryCreate returns null instead of throwing, and Dispose releases both native
 * handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class NativeBlockCipher : ICryptoTransformer, IDisposable
{
    protected NCryptNative.NCryptProviderHandle ContextHandle;
    protected NCryptNative.NCryptKeyHandle KeyHandle;
    /// <summary>
    /// Bytes needed to hold cipherBlockSize bits, rounded up; this is also the length of both work
    /// buffers.
    /// </summary>
    protected int BlockBytes;

    private int blockSize;
    private int ivSize;
    private byte[] paddedInput;
    private byte[] encryptedOutput;

    private bool buffersCreated;

    protected NativeBlockCipher(bool encipher, BufferPair key)
    {
        int cipherBlockSize;
        byte[] data;
        string props;
        if (key == null) throw new ArgumentNullException(StringTable.DecodeString(2109500362));
        cipherBlockSize = key.GetFirst().argp();
        BlockBytes = GetBufferSize(cipherBlockSize);
        // The two sizes swap with direction; e.g. 2048 gives blockSize 255 and ivSize 256 when
        // enciphering, and 256 and 255 otherwise.
        SetBlockSize(ComputeBlockSize(cipherBlockSize, encipher));
        SetIvSize(ComputeIvSize(cipherBlockSize, encipher));
        NCryptNative.ThrowIfFailed(NCryptNative.OpenStorageProvider(out ContextHandle, StringTable.DecodeString(2109500475), 0));
        data = BuildKeyBlob(key, out props);
        NCryptNative.ThrowIfFailed(NCryptNative.ImportKey(ContextHandle, System.IntPtr.Zero, props, System.IntPtr.Zero, out KeyHandle, data, data.Length, 0x0000000040));
    }

    /// <summary>
    /// Static, so one failed session check or construction makes every later TryCreate in the
    /// process return null at once.
    /// </summary>
    private static bool isSupported = true;

    public static NativeBlockCipher TryCreate(bool encipher, BufferPair key)
    {
        if (!isSupported) return null;
        if (!OsCapabilities.IsSessionSafe())
        {
            isSupported = false;
            return null;
        }
        NativeBlockCipher res = null;
        try
        {
            res = new NativeBlockCipher(encipher, key);
        }
        catch
        {
            if (res != null) res.Dispose();
            isSupported = false;
            return null;
        }
        return res;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    private void SetBlockSize(int value)
    {
        blockSize = value;
    }

    public int GetIvSize()
    {
        return ivSize;
    }

    private void SetIvSize(int value)
    {
        ivSize = value;
    }

    private static int ComputeBlockSize(int cipherBlockSize, bool encipher)
    {
        if (!encipher)
            return (cipherBlockSize + 7) / 8;
        else return (cipherBlockSize - 1) / 8;
    }

    private static int ComputeIvSize(int cipherBlockSize, bool encipher)
    {
        if (!encipher)
        {
            return (cipherBlockSize - 1) / 8;
        }
        else return (cipherBlockSize + 7) / 8;
    }

    private static int GetBufferSize(int cipherBlockSize)
    {
        return (cipherBlockSize + 7) / 8;
    }

    private void EnsureBuffers()
    {
        // The buffers are created once and reused by every Encrypt call on this instance.
        if (!buffersCreated)
        {
            paddedInput = new byte[BlockBytes];
            encryptedOutput = new byte[BlockBytes];
            buffersCreated = true;
        }
    }

    public int Encrypt(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset, RandomNumberGenerator rng)
    {
        this.EnsureBuffers();
        byte[] desiredInputBuffer = paddedInput;
        // Input is right-aligned behind leading zeros; e.g. BlockBytes 256 and 100 input bytes
        // clear 156 bytes and copy to offset 156. More input than BlockBytes makes padLen
        // negative, and BlockCopy then throws.
        int padLen = desiredInputBuffer.Length - inputCount;
        if (padLen > 0)
            Array.Clear(desiredInputBuffer, 0, padLen);

        Buffer.BlockCopy(inputBuffer, inputOffset, desiredInputBuffer, padLen, inputCount);
        int iActualOut;
        NCryptNative.ThrowIfFailed(NCryptNative.EncryptData(KeyHandle, desiredInputBuffer, desiredInputBuffer.Length, System.IntPtr.Zero, encryptedOutput, BlockBytes, out iActualOut, 0x0000000001));
        int bytes_needed = this.GetIvSize();
        // Only the last GetIvSize() bytes of the produced output are returned; with 256 bytes
        // produced and 256 needed, the whole output is copied from offset 0.
        int iOffset = iActualOut - bytes_needed;
        Buffer.BlockCopy(encryptedOutput, iOffset, outputBuffer, outputOffset, bytes_needed);
        return bytes_needed;
    }

    protected byte[] BuildKeyBlob(BufferPair key, out string prop)
    {
        prop = StringTable.DecodeString(2109500485);
        return SerializeKeyBlob(key);
    }

    protected static byte[] SerializeKeyBlob(BufferPair key)
    {
        int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(NCryptNative.KeyBlobHeader));
        // Blob layout is the header, then the second buffer's bytes, then the first's. The header
        // records the first buffer's argp() and both byte counts.
        byte[] ret = new byte[headerSize + key.GetSecond().stx() + key.GetFirst().stx()];
        WriteStruct(new NCryptNative.KeyBlobHeader()
        {
            version = 0x31415352,
            cbBuffer = key.GetFirst().argp(),
            cbKeyLength = key.GetSecond().stx(),
            cbHeader = key.GetFirst().stx()
        }, ret, 0);

        {
            int offset = headerSize;
            offset += key.GetSecond().stu(ret, offset);
            offset += key.GetFirst().stu(ret, offset);
            return ret;
        }
    }

    protected static void WriteStruct(NCryptNative.KeyBlobHeader header, byte[] dest, int start)
    {
        int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(header);
        if (start + headerSize > dest.Length) throw new ArgumentException(StringTable.DecodeString(2109500537));
        // The empty try puts all the unmanaged work in a finally block, which a thread abort
        // cannot interrupt between allocation and release.
        try
        {
        }
        finally
        {
            IntPtr pHeader = System.Runtime.InteropServices.Marshal.AllocHGlobal(headerSize);
            System.Runtime.InteropServices.Marshal.StructureToPtr(header, pHeader, false);
            System.Runtime.InteropServices.Marshal.Copy(pHeader, dest, start, headerSize);
            System.Runtime.InteropServices.Marshal.DestroyStructure(pHeader, typeof(NCryptNative.KeyBlobHeader));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pHeader);
        }
    }

    public void Dispose()
    {
        // Each handle is set to null after disposal, so a second Dispose does nothing.
        if (ContextHandle != null)
        {
            ContextHandle.Dispose();
            ContextHandle = null;
        }

        if (KeyHandle != null)
        {
            KeyHandle.Dispose();
            KeyHandle = null;
        }
    }
}
