/*
 * Runs a single-block public-key operation through Windows CNG. Create builds an engine only while
 * a static support flag holds. The constructor derives the block size, count and offset from the
 * first key part's bit length, opens a storage provider and imports a key blob that BuildKeyBlob
 * assembles from the SourcePair. Shuffle then left-pads each input to the block size, encrypts it
 * with NCryptEncrypt and copies out the trailing GetOffset() bytes. Dispose releases both handles,
 * and the constructor calls it itself when key import fails.
 */
using System;
using System.Security.Cryptography;

internal sealed partial class CryptoEngine : IShuffler, IDisposable
{
	protected CngNative.SafeNCryptProviderHandle providerHandle;
	protected CngNative.SafeNCryptKeyHandle keyHandle;
	protected int blockSize;
	private int count;
	private int offset;
	private byte[] inputBuffer;
	private byte[] outputBuffer;
	private bool buffersCreated;

	protected CryptoEngine(bool inverse, SourcePair source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings.Get(844092173));
		}
		int bitLength = source.First().GetBitLength();
		blockSize = ComputeBlockSize(bitLength);
		// ComputeCount and ComputeOffset swap their formulas by direction. For a 1024-bit key,
		// forward gives count 128 and offset 127, and inverse gives count 127 and offset 128.
		this.SetCount(ComputeCount(bitLength, inverse));
		this.SetOffset(ComputeOffset(bitLength, inverse));
		CngNative.ThrowOnError(CngNative.NCryptOpenStorageProvider(out providerHandle, ResourceStrings.Get(844092637), 0u));
		try
		{
			string blobType;
			byte[] keyBlob = GetKeyBlob(source, out blobType);
			CngNative.ThrowOnError(CngNative.NCryptImportKey(providerHandle, System.IntPtr.Zero, blobType, System.IntPtr.Zero, out keyHandle, keyBlob, keyBlob.Length, 64u));
		}
		catch
		{
			// Releases the provider handle opened above, so a failed import leaves no open handle
			// before the exception propagates.
			Dispose();
			throw;
		}
	}
	/// <summary>
	/// The flag is static and never set back to true, so after one failed creation every later
	/// Create returns null for the rest of the process.
	/// </summary>
	private static bool isSupported = true;
	public static CryptoEngine Create(bool inverse, SourcePair source)
	{
		if (!isSupported)
		{
			return null;
		}
		// A false result here disables the engine for all later calls, not just this one.
		if (!WindowsVersionCheck.IsRemoteSession())
		{
			isSupported = false;
			return null;
		}
		CryptoEngine engine = null;
		try
		{
			CryptoEngine created = new CryptoEngine(inverse, source);
			engine = created;
		}
		catch
		{
			if (engine != null)
			{
				engine.Dispose();
			}
			isSupported = false;
			return null;
		}
		return engine;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		CryptoEngine engine = this;
		return engine.count;
	}
	private void SetCount(int value)
	{
		count = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public int GetOffset()
	{
		CryptoEngine engine = this;
		return engine.offset;
	}
	private void SetOffset(int value)
	{
		offset = value;
	}
	private static int ComputeCount(int bitLength, bool inverse)
	{
		if (inverse)
		{
			return (bitLength - 1) / 8;
		}
		return (bitLength + 7) / 8;
	}
	private static int ComputeOffset(int bitLength, bool inverse)
	{
		if (!inverse)
		{
			return (bitLength - 1) / 8;
		}
		return (bitLength + 7) / 8;
	}
	private static int ComputeBlockSize(int bitLength)
	{
		// Rounds bits up to whole bytes; for example, 1025 bits gives 129.
		return (bitLength + 7) / 8;
	}
	/// <summary>
	/// The buffers are allocated on the first Shuffle and reused by every later call, so calls on
	/// one instance have to be serialized.
	/// </summary>
	private void EnsureBuffers()
	{
		if (!buffersCreated)
		{
			inputBuffer = new byte[blockSize];
			outputBuffer = new byte[blockSize];
			buffersCreated = true;
		}
	}
	public int Shuffle(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator random)
	{
		this.EnsureBuffers();
		byte[] buffer = inputBuffer;
		// Shorter input is right-aligned behind leading zeros. For example, 100 bytes in a
		// 128-byte block clears bytes 0 to 27 and copies the data from 28. If inputCount exceeds
		// the block, padding goes negative, the clear is skipped and BlockCopy throws.
		int padding = buffer.Length - inputCount;
		if (padding > 0)
		{
			Array.Clear(buffer, 0, padding);
		}
		Buffer.BlockCopy(input, inputOffset, buffer, padding, inputCount);
		int resultLength, start, written;
		CngNative.ThrowOnError(CngNative.NCryptEncrypt(keyHandle, buffer, buffer.Length, System.IntPtr.Zero, outputBuffer, blockSize, out written, 1));
		resultLength = GetOffset();
		// Only the last GetOffset() bytes of what was written are returned. For a forward 1024-bit
		// engine that is the final 127 of 128 bytes.
		start = written - resultLength;
		Buffer.BlockCopy(outputBuffer, start, output, outputOffset, resultLength);
		return resultLength;
	}
	protected byte[] GetKeyBlob(SourcePair source, out string blobType)
	{
		blobType = ResourceStrings.Get(844092643);
		SourcePair pair = source;
		return BuildKeyBlob(pair);
	}
	protected static byte[] BuildKeyBlob(SourcePair source)
	{
		byte[] blob = default(byte[]);
		int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(CngNative.KeyBlobHeader));
		// The blob is the header struct followed by Second's bytes and then First's bytes. The
		// header records both byte lengths and First's bit length, under the constant named as the
		// RSA public-key magic.
		byte[] buffer = new byte[headerSize + source.Second().GetByteLength() + source.First().GetByteLength()];
		blob = buffer;
		CngNative.KeyBlobHeader header;
		header = default(CngNative.KeyBlobHeader);
		const int rsaPublicMagic = 826364754;
		header.magic = (uint) ((rsaPublicMagic));
		int bitLength = source.First().GetBitLength();
		header.length = bitLength;
		header.flags = source.Second().GetByteLength();
		header.capacity = source.First().GetByteLength();
		WriteHeader(header, blob, 0);
		int position = headerSize;
		position += source.Second().WriteTo(blob, position);
		position += source.First().WriteTo(blob, position);
		byte[] result = blob;
		return result;
	}
	public void Dispose()
	{
		// Each handle is set to null after release, so a second Dispose, from the constructor's
		// failure path and later from a caller, does nothing.
		if (providerHandle != null)
		{
			providerHandle.Dispose();
			providerHandle = null;
		}
		if (keyHandle != null)
		{
			keyHandle.Dispose();
			keyHandle = null;
		}
	}
}
