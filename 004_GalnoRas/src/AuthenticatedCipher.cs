/*
 * Encrypts or decrypts a message with keys derived from a shared secret, and authenticates it with
 * an appended tag. Transform gets the secret from the resource store, using the configured private
 * and public parameters, then calls Encrypt or Decrypt. Both seed the block source with the secret
 * and the first parameter buffer to derive key material. They split that material into an
 * encryption part and a MAC key, then feed the sink the ciphertext followed by the second
 * parameter buffer. Configure must run before Transform, because every parameter field starts
 * unset.
 */
using System;

internal sealed class AuthenticatedCipher
{
	private readonly IResourceStore store;

	private readonly BlockSource source;

	private readonly IByteSink sink;

	private readonly SecondaryCipher cipher;

	/// <summary>
	/// Holds the tag computed during decryption. Its length is the tag size, read once from the
	/// sink's Position() at construction.
	/// </summary>
	private readonly byte[] macBuffer;

	private bool forEncryption;

	private ICipherParameters privateParameters;

	private ICipherParameters publicParameters;

	private BufferPair parameters;

	public AuthenticatedCipher(IResourceStore store, BlockSource source, IByteSink sink)
	{
		this.store = store;
		this.source = source;
		this.sink = sink;
		macBuffer = new byte[sink.Position()];
	}

	public AuthenticatedCipher(IResourceStore store, BlockSource source, IByteSink sink, SecondaryCipher cipher)
	{
		this.store = store;
		this.source = source;
		this.sink = sink;
		macBuffer = new byte[sink.Position()];
		this.cipher = cipher;
	}

	public void Configure(bool forEncryption, ICipherParameters privateParameters, ICipherParameters publicParameters, ICipherParameters parameters)
	{
		this.forEncryption = forEncryption;
		this.privateParameters = privateParameters;
		this.publicParameters = publicParameters;
		// A parameters object that is not a BufferPair makes this cast throw InvalidCastException.
		this.parameters = (BufferPair)(object)parameters;
	}

	private byte[] Decrypt(byte[] input, int offset, int length, byte[] secret)
	{
		byte[] array = null;
		BinaryPayload payload = new BinaryPayload(secret, parameters.GetFirstBuffer());
		int macBits = parameters.GetCount();
		source.Initialize((BinaryPayloadBase)payload);
		// Strips the trailing tag before decrypting. For example, 48 input bytes with a 20-byte
		// tag leave 28 bytes of ciphertext.
		length -= sink.Position();
		KeyParameter macKey;
		if (cipher == null)
		{
			// Without a secondary cipher, the key stream covers every ciphertext byte plus the MAC
			// key. With macBits 128, the last 16 derived bytes become the MAC key.
			byte[] keyStream = DeriveKey(payload, length + macBits / 8);
			array = new byte[length];
			for (int i = 0; i != length; i++)
			{
				array[i] = (byte)(input[offset + i] ^ keyStream[i]);
			}
			macKey = new KeyParameter(keyStream, length, macBits / 8);
		}
		else
		{
			// In this mode the parameters must also be a ByteSegment2. The first cipherBits/8
			// derived bytes key the cipher and the next macBits/8 bytes key the MAC.
			int cipherBits = ((ByteSegment2)(object)parameters).GetSequenceNumber();
			byte[] keyStream2 = DeriveKey(payload, cipherBits / 8 + macBits / 8);
			cipher.Init(false, new KeyParameter(keyStream2, 0, cipherBits / 8));
			array = cipher.ProcessFinal(input, offset, length);
			macKey = new KeyParameter(keyStream2, cipherBits / 8, macBits / 8);
		}
		byte[] extra = parameters.GetSecondBuffer();
		sink.Write(macKey);
		sink.WriteBytes(input, offset, length);
		sink.WriteBytes(extra, 0, extra.Length);
		// Computes the tag into macBuffer over the ciphertext and then the second buffer, the same
		// order Encrypt uses.
		sink.WriteBytesAt(macBuffer, 0);
		offset += length;
		// ORs together the XOR of every byte pair, so the whole tag is compared before deciding.
		// Any mismatch leaves diff nonzero and throws, and the decrypted array is returned only
		// after that check.
		int diff = 0;
		for (int j = 0; j < macBuffer.Length; j++)
		{
			diff |= macBuffer[j] ^ input[offset + j];
		}
		if (diff != 0)
		{
			throw new PaddingException2("IMac codes failed to equal.");
		}
		return array;
	}

	private byte[] Encrypt(byte[] input, int offset, int length, byte[] secret)
	{
		int num = 0;
		int macBits = parameters.GetCount();
		BinaryPayload payload = new BinaryPayload(secret, parameters.GetFirstBuffer());
		byte[] array;
		KeyParameter macKey;
		if (cipher == null)
		{
			byte[] keyStream = DeriveKey(payload, length + macBits / 8);
			// Sized with room for the tag, which is written right after the ciphertext at index
			// num.
			array = new byte[length + sink.Position()];
			num = length;
			for (int i = 0; i != length; i++)
			{
				array[i] = (byte)(input[offset + i] ^ keyStream[i]);
			}
			macKey = new KeyParameter(keyStream, length, macBits / 8);
		}
		else
		{
			int cipherBits = ((ByteSegment2)(object)parameters).GetSequenceNumber();
			byte[] keyStream2 = DeriveKey(payload, cipherBits / 8 + macBits / 8);
			cipher.Init(true, new KeyParameter(keyStream2, 0, cipherBits / 8));
			// GetOutputSize can exceed the final size, so the result is copied into an array sized
			// from the byte count actually written.
			num = cipher.GetOutputSize(length);
			byte[] buffer = new byte[num];
			int written = cipher.ProcessBytes(input, offset, length, buffer, 0);
			written += cipher.DoFinal(buffer, written);
			array = new byte[written + sink.Position()];
			num = written;
			Array.Copy(buffer, 0, array, 0, written);
			macKey = new KeyParameter(keyStream2, cipherBits / 8, macBits / 8);
		}
		byte[] extra = parameters.GetSecondBuffer();
		sink.Write(macKey);
		sink.WriteBytes(array, 0, num);
		sink.WriteBytes(extra, 0, extra.Length);
		// Appends the computed tag into the output array right after the ciphertext.
		sink.WriteBytesAt(array, num);
		return array;
	}

	private byte[] DeriveKey(BinaryPayload payload, int length)
	{
		byte[] array = new byte[length];
		source.Initialize((BinaryPayloadBase)payload);
		source.FillKeyStream(array, 0, array.Length);
		return array;
	}

	public byte[] Transform(byte[] input, int offset, int length)
	{
		// The target must be set before Resolve, so the secret combines the private parameters
		// with the public parameters.
		store.SetTarget(privateParameters);
		byte[] array = store.Resolve(publicParameters).ToByteArray();
		if (!forEncryption)
		{
			return Decrypt(input, offset, length, array);
		}
		return Encrypt(input, offset, length, array);
	}
}
