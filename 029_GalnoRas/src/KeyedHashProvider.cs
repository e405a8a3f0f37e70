/*
 * Runs blocks of data through a key imported into Windows CNG. The constructor opens a storage
 * provider, builds a key blob from the SourcePair and imports it. The buffered NextInt pads one
 * input block, encrypts it through NCryptEncrypt and copies the result out. Block sizes depend on
 * the key's bit length and on the direction. Create guards construction with a static flag: once
 * CNG is missing or one construction fails, every later call returns null. Dispose releases both
 * native handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class KeyedHashProvider : IEntropySource, IDisposable
{
    protected NCryptNative.SafeProviderHandle ContextHandle;
    protected NCryptNative.SafeKeyHandle KeyHandle;
    protected int BlockSize;
    private int inputSize;
    private int outputSize;
    private byte[] inputBuffer;
    private byte[] outputBuffer;
    private bool buffersAllocated;

    protected KeyedHashProvider(bool forEncryption, SourcePair key)
    {
        if (key == null)
            throw new ArgumentNullException(StringTable.Get(678439923));
        // All sizes derive from the primary part's bit length.
        var keySize = key.GetPrimary().GetBitLength();
        this.BlockSize = KeyedHashProvider.BytesForBits(keySize);
        // For a 2048-bit key in the encrypting direction, input is (2048-1)/8 = 255 bytes and
        // output (2048+7)/8 = 256 bytes; in the other direction the two swap.
        this.SetInputSize(GetInputBlockSize(keySize, forEncryption));
        this.SetOutputSize(GetOutputBlockSize(keySize, forEncryption));
        NCryptNative.ThrowIfFailed(NCryptNative.NCryptOpenStorageProvider(out this.ContextHandle, StringTable.Get(678439971), 0U));
        try
        {
            var keyBlob = this.GetKeyBlobAndAlgorithm(key, out var blobType);
            // Any failure after the provider is opened disposes the handles before rethrowing, so
            // no native handle is left open.
            NCryptNative.ThrowIfFailed(NCryptNative.NCryptImportKey(this.ContextHandle, IntPtr.Zero, blobType, IntPtr.Zero, out this.KeyHandle, keyBlob, keyBlob.Length, 64U));
        }
        catch
        {
            this.Dispose();
            throw;
        }
    }

    private static bool isSupported = true;
    public static KeyedHashProvider Create(bool forEncryption, SourcePair key)
    {
        // Once the flag is false, no further construction is tried.
        if (!isSupported)
            return null;
        if (!PlatformSupport.IsCngAvailable())
        {
            isSupported = false;
            return null;
        }
        KeyedHashProvider instance = null;
        try
        {
            instance = new KeyedHashProvider(forEncryption, key);
        }
        catch
        {
            instance?.Dispose();
            isSupported = false;
            return null;
        }
        return instance;
    }

    public int NextInt() => this.inputSize;

    private void SetInputSize(int value) => this.inputSize = value;

    public int NextCount() => this.outputSize;

    private void SetOutputSize(int value) => this.outputSize = value;

    private static int GetInputBlockSize(int keySize, bool forEncryption) => forEncryption ? (keySize - 1) / 8 : (keySize + 7) / 8;

    private static int GetOutputBlockSize(int keySize, bool forEncryption) => forEncryption ? (keySize + 7) / 8 : (keySize - 1) / 8;

    private static int BytesForBits(int bits) => (bits + 7) / 8;

    private void EnsureBuffers()
    {
        // Buffers are allocated on first use and reused by every later call.
        if (this.buffersAllocated)
            return;
        this.inputBuffer = new byte[this.BlockSize];
        this.outputBuffer = new byte[this.BlockSize];
        this.buffersAllocated = true;
    }

    public int NextInt(
      byte[] input,
      int inputOffset,
      int inputCount,
      byte[] output,
      int outputOffset,
      RandomNumberGenerator random)
    {
        this.EnsureBuffers();
        var buffer = this.inputBuffer;
        // Input shorter than the block is right-aligned and the leading bytes are zeroed: 255
        // bytes in a 256-byte buffer leave one zero byte at index 0. An inputCount above BlockSize
        // makes dstOffset negative, and Buffer.BlockCopy then throws.
        var dstOffset = buffer.Length - inputCount;
        if (dstOffset > 0)
            Array.Clear(buffer, 0, dstOffset);
        Buffer.BlockCopy(input, inputOffset, buffer, dstOffset, inputCount);
        NCryptNative.ThrowIfFailed(NCryptNative.NCryptEncrypt(KeyHandle, buffer, buffer.Length, IntPtr.Zero, outputBuffer, BlockSize, out var written, 1));
        var count = this.NextCount();
        // Only the last outputSize bytes of what was written are copied out; with 256 written and
        // an output size of 256, the copy starts at 0.
        var start = written - count;
        Buffer.BlockCopy(outputBuffer, start, output, outputOffset, count);
        return count;
    }

    protected byte[] GetKeyBlobAndAlgorithm(SourcePair key, out string blobType)
    {
        blobType = StringTable.Get(678439965);
        return KeyedHashProvider.BuildKeyBlob(key);
    }

    protected static byte[] BuildKeyBlob(SourcePair key)
    {
        var headerSize = Marshal.SizeOf(typeof(NCryptNative.KeyBufferDescriptor));
        // The blob is the descriptor header, then the secondary part's bytes, then the primary
        // part's bytes, so its length is the sum of those three sizes.
        var blob = new byte[headerSize + key.GetSecondary().GetByteLength() + key.GetPrimary().GetByteLength()];
        KeyedHashProvider.WriteStructure(new NCryptNative.KeyBufferDescriptor()
        {
            Version = 826364754U,
            Length = key.GetPrimary().GetBitLength(),
            Type = key.GetSecondary().GetByteLength(),
            Flags = key.GetPrimary().GetByteLength()
        }, blob, 0);
        var offset = headerSize;
        // WriteTo returns how many bytes it wrote, which moves the offset on to the next part.
        offset += key.GetSecondary().WriteTo(blob, offset);
        offset += key.GetPrimary().WriteTo(blob, offset);
        return blob;
    }

    protected static void WriteStructure(NCryptNative.KeyBufferDescriptor descriptor, byte[] target, int offset)
    {
        var size = Marshal.SizeOf(descriptor);
        // Checks that the structure fits before any unmanaged memory is touched; if it does not,
        // throws ArgumentException.
        if (offset + size > target.Length)
            throw new ArgumentException(StringTable.Get(678440033));
        IntPtr pointer;
        try
        {
        }
        finally
        {
            // The work sits in a finally block, which a thread abort cannot interrupt, so the
            // allocation and its free run together.
            pointer = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(descriptor, pointer, false);
            Marshal.Copy(pointer, target, offset, size);
            Marshal.DestroyStructure(pointer, typeof(NCryptNative.KeyBufferDescriptor));
            Marshal.FreeHGlobal(pointer);
        }
    }

    public void Dispose()
    {
        // Each handle is disposed and then set to null, so a second Dispose, or one after a
        // partial construction, skips handles that are already gone.
        if (this.ContextHandle != null)
        {
            this.ContextHandle.Dispose();
            this.ContextHandle = null;
        }
        if (this.KeyHandle == null)
            return;
        this.KeyHandle.Dispose();
        this.KeyHandle = null;
    }
}
