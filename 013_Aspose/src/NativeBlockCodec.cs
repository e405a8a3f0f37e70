/*
 * Runs an RsaEngine's key through a native cryptography provider. The constructor derives sizes
 * from the modulus bit length, opens the provider and imports a key blob built from the exponent
 * and modulus. TryCreate is the entry point: it returns null and records the failure in a static
 * flag when the session check fails or construction throws. ComputeDigest pads the input to key
 * size, calls the native encrypt routine and copies the tail of the result, and Dispose releases
 * both native handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class NativeBlockCodec : IDigestHasher, IDisposable
{
    protected NativeCrypto.SafeAlgorithmHandle _algorithmHandle;
    protected NativeCrypto.SafeKeyHandle _keyHandle;
    /// <summary>
    /// The modulus length in bytes, rounded up. It sets the size of both work buffers and the
    /// native output length.
    /// </summary>
    protected int _keySize;
    private int _digestSize;
    private int _blockSize;
    private byte[] _inputBuffer;
    private byte[] _outputBuffer;
    private bool _buffersCreated;

    /// <summary>
    /// All sizes come from the modulus bit length. For a 2048-bit modulus the key size is 256;
    /// encryption gets digest size 255 and block size 256, and decryption swaps the two.
    /// </summary>
    protected NativeBlockCodec(bool forEncryption, RsaEngine engine)
    {
        if (engine == null)
        {
            throw new ArgumentNullException(StringTable.GetString(2013325102));
        }

        int bitLength = engine.GetModulus().GetBitLength();
        _keySize = ComputeKeySize(bitLength);
        SetDigestSize(ComputeDigestSize(bitLength, forEncryption));
        SetBlockSize(ComputeBlockSize(bitLength, forEncryption));
        NativeCrypto.Check(NativeCrypto.OpenAlgorithmProvider(out _algorithmHandle, StringTable.GetString(2013323487), 0u));
        string blobType;
        byte[] keyBlob = GetHeaderBytes(engine, out blobType);
        NativeCrypto.Check(NativeCrypto.ImportKeyPair(_algorithmHandle, IntPtr.Zero, blobType, IntPtr.Zero, out _keyHandle, keyBlob, keyBlob.Length, 64u));
    }

    /// <summary>
    /// Shared by all instances. After one failed session check or construction, TryCreate returns
    /// null for the rest of the process without trying again.
    /// </summary>
    private static bool _isAvailable = true;

    public static NativeBlockCodec TryCreate(bool forEncryption, RsaEngine engine)
    {
        if (!_isAvailable)
        {
            return null;
        }

        if (!WindowsVersionCheck.IsSupportedSession())
        {
            _isAvailable = false;
            return null;
        }

        NativeBlockCodec codec;
        try
        {
            codec = new NativeBlockCodec(forEncryption, engine);
        }
        catch
        {
            _isAvailable = false;
            return null;
        }

        return codec;
    }

    public int GetDigestSize()
    {
        return _digestSize;
    }

    private void SetDigestSize(int value)
    {
        _digestSize = value;
    }

    public int GetBlockSize()
    {
        return _blockSize;
    }

    private void SetBlockSize(int value)
    {
        _blockSize = value;
    }

    private static int ComputeDigestSize(int bitLength, bool forEncryption)
    {
        if (!forEncryption)
        {
            return (bitLength + 7) / 8;
        }

        return (bitLength - 1) / 8;
    }

    private static int ComputeBlockSize(int bitLength, bool forEncryption)
    {
        if (!forEncryption)
        {
            return (bitLength - 1) / 8;
        }

        return (bitLength + 7) / 8;
    }

    private static int ComputeKeySize(int bitLength)
    {
        return (bitLength + 7) / 8;
    }

    /// <summary>
    /// The buffers are created on first use and reused by every later call on the instance, so
    /// concurrent ComputeDigest calls would share them.
    /// </summary>
    private void EnsureBuffers()
    {
        if (!_buffersCreated)
        {
            _inputBuffer = new byte[_keySize];
            _outputBuffer = new byte[_keySize];
            _buffersCreated = true;
        }
    }

    /// <summary>
    /// Right-aligns the input in a key-sized buffer with leading zeros, encrypts the whole buffer
    /// natively, and copies the last GetBlockSize bytes of what was written. For example, a
    /// 256-byte key with 200 input bytes clears 56 leading bytes; with encryption sizes all 256
    /// result bytes are copied.
    /// </summary>
    public int ComputeDigest(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, RandomNumberGenerator random)
    {
        EnsureBuffers();
        byte[] buffer = _inputBuffer;
        int padding = buffer.Length - inputLength;
        if (padding > 0)
        {
            Array.Clear(buffer, 0, padding);
        }

        Buffer.BlockCopy(input, inputOffset, buffer, padding, inputLength);
        int written;
        NativeCrypto.Check(NativeCrypto.Encrypt(_keyHandle, buffer, buffer.Length, IntPtr.Zero, _outputBuffer, _keySize, out written, 1));
        int blockSize = GetBlockSize();
        int start = written - blockSize;
        Buffer.BlockCopy(_outputBuffer, start, output, outputOffset, blockSize);
        return blockSize;
    }

    protected byte[] GetHeaderBytes(RsaEngine engine, out string blobType)
    {
        blobType = StringTable.GetString(2013323425);
        return BuildHeader(engine);
    }

    /// <summary>
    /// Lays out the header struct first, then the exponent bytes, then the modulus bytes. The
    /// header records the bit length and both byte lengths, and the blob size is the header size
    /// plus those two lengths.
    /// </summary>
    protected static byte[] BuildHeader(RsaEngine engine)
    {
        int headerSize = Marshal.SizeOf(typeof(NativeCrypto.RsaKeyBlob));
        byte[] blob = new byte[headerSize + engine.GetExponent().GetByteLength() + engine.GetModulus().GetByteLength()];
        WriteStruct(new NativeCrypto.RsaKeyBlob
        {
            Magic = 0x31415352u,
            BitLength = engine.GetModulus().GetBitLength(),
            ExponentLength = engine.GetExponent().GetByteLength(),
            ModulusLength = engine.GetModulus().GetByteLength()
        }, blob, 0);

        int offset = headerSize;
        offset += engine.GetExponent().WriteBytes(blob, offset);
        offset += engine.GetModulus().WriteBytes(blob, offset);
        return blob;
    }

    /// <summary>
    /// Copies the struct into buffer at offset through unmanaged memory, after checking that it
    /// fits. The work sits in a finally block because a thread abort does not interrupt a finally
    /// block, so the allocate, copy and free steps run together.
    /// </summary>
    protected static void WriteStruct(NativeCrypto.RsaKeyBlob header, byte[] buffer, int offset)
    {
        int size = Marshal.SizeOf(header);
        if (offset + size > buffer.Length)
        {
            throw new ArgumentException(StringTable.GetString(2013323421));
        }

        try
        {
        }
        finally
        {
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(header, ptr, false);
            Marshal.Copy(ptr, buffer, offset, size);
            Marshal.DestroyStructure(ptr, typeof(NativeCrypto.RsaKeyBlob));
            Marshal.FreeHGlobal(ptr);
        }
    }

    /// <summary>
    /// Each handle is set to null after disposal, so a second call to Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_algorithmHandle != null)
        {
            _algorithmHandle.Dispose();
            _algorithmHandle = null;
        }

        if (_keyHandle != null)
        {
            _keyHandle.Dispose();
            _keyHandle = null;
        }
    }
}
