/// <summary>
/// Finishes a SHA-512-style digest. It writes eight 64-bit state words as a 64-byte result and
/// reports that length. After output, it resets the state so the same instance can hash again.
/// </summary>
internal sealed class Sha512Hash : Sha512Digest
{
	public override string ReadString ()
	{
		return "SHA-512";
	}

	public override int GetPosition ()
	{
		return 64;
	}

	public override int ReadBytes (byte [] array, int offset)
	{
		// Finalises the pending input before the state words are read. Each word is then written
		// big-endian into 8 bytes, filling array[offset] through array[offset + 63].
		CompleteHash ();

		ByteOrderConverter.WriteUInt64BigEndian (StateA, array, offset);
		ByteOrderConverter.WriteUInt64BigEndian (StateB, array, offset + 8);
		ByteOrderConverter.WriteUInt64BigEndian (StateC, array, offset + 16);
		ByteOrderConverter.WriteUInt64BigEndian (StateD, array, offset + 24);
		ByteOrderConverter.WriteUInt64BigEndian (StateE, array, offset + 32);
		ByteOrderConverter.WriteUInt64BigEndian (StateF, array, offset + 40);
		ByteOrderConverter.WriteUInt64BigEndian (StateG, array, offset + 48);
		ByteOrderConverter.WriteUInt64BigEndian (StateH, array, offset + 56);

		// Resetting after output means a second call without new input starts from fresh state and
		// does not return the same digest again.
		Flush ();
		return 64;
	}

	public override void Flush ()
	{
		base.Flush ();

		StateA = 0x6a09e667f3bcc908;
		StateB = 0xbb67ae8584caa73b;
		StateC = 0x3c6ef372fe94f82b;
		StateD = 0xa54ff53a5f1d36f1;
		StateE = 0x510e527fade682d1;
		StateF = 0x9b05688c2b3e6c1f;
		StateG = 0x1f83d9abfb41bd6b;
		StateH = 0x5be0cd19137e2179;
	}
}
