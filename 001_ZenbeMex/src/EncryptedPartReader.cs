using System.IO;

/// <summary>
/// Checks a password against an encrypted part and returns the decoded part when it matches.
/// </summary>
internal sealed class EncryptedPartReader
{
	public EncryptedPartReader(IBitSet bits)
	{
		hashProvider = bits;
		// The salt is built once here and reused by every DecryptPart call.
		salt = RandomSource.bcow(bits.GetBits(), 32);
	}

	/// <returns>Null, if the part could not be read or the password does not match.</returns>
	public DecodedPart DecryptPart(byte[] password, byte[] data, int offset, int count, PartStore store)
	{
		// Only IOException is turned into null; other exceptions reach the caller.
		try
		{
			int length = SequenceLocator.buer(data, offset, count);
			if (length < 0)
			{
				return null;
			}

			// 12 bytes of the found length are not payload, so a length under 51 gives fewer than
			// 39 and is rejected.
			int payloadLength = length - 12;
			if (payloadLength < 39)
			{
				return null;
			}

			int start = offset + 13;
			MemoryStream source = StreamSlicer.cnif(data, start, length);
			if (source == null)
			{
				return null;
			}

			MemoryStream content = new MemoryStream(payloadLength);
			ObjectPart part = ObjectPart.evaq(source, content);
			if (part == null)
			{
				return null;
			}

			long position = BinaryIO.eord(data, offset + 5); //skip length and unused bytes

			byte[] expectedHash = part.evas();

			HashTransform hash = hashProvider.GetFlag(3);

			// Salt, password and content are hashed in this order; the key matches only for that
			// order.
			hash.ayto(salt, 0, salt.Length);
			hash.aytp(password, 0, password.Length);
			content.WriteTo(new CryptoStreamWriter(hash));

			byte[] key = hash.ayto();

			if (ArrayComparer.bxfw(key, expectedHash))
			{
				byte[] bytes = BinaryIO.eoqw(data, start, start + length);
				return new DecodedPart(position, bytes, part);
			}
			// On a mismatch the store is given the position and computed key, and null is
			// returned.
			StreamSlicer.cnif(store, position, key);
		}
		catch (IOException)
		{
		}

		return null;
	}

	private readonly IBitSet hashProvider;
	private readonly byte[] salt;
}
