/// <summary>
/// Holds a parameter header, a 16-byte nonce, an iteration count and a tag whose length comes from
/// the header. Read parses these four parts in order, ToBytes writes the header id and the rest in
/// the same order, and equality and hashing cover all four. Both context builders serialize the
/// same fields, plus BitStreamCodec.dbce and the duos() bytes of a supplied source, into a buffer
/// handed to a new StreamCipher2.
/// </summary>
internal sealed class EncryptedBlob
{
	private readonly EncodingParameters parameters;

	private readonly byte[] nonce;

	private readonly int iterations;

	private readonly byte[] tag;

	public EncryptedBlob(EncodingParameters signingAlgorithm, byte[] salt, int count, byte[] signingKeyBlock)
	{
		parameters = signingAlgorithm;
		nonce = salt;
		iterations = count;
		tag = signingKeyBlock;
	}

	internal static EncryptedBlob Read(System.IO.BinaryReader reader)
	{
		EncodingParameters arg = EncodingParameters.Read(reader);
		// The nonce is always read as 16 bytes, while the tag length is taken from
		// arg.GetBitDepth(), so the header must be read first.
		byte[] arg2 = StreamReadHelper.djgu(reader, 16);
		int arg3 = StreamReadHelper.djgw(reader);
		byte[] arg4 = StreamReadHelper.djgu(reader, arg.GetBitDepth());
		return new EncryptedBlob(arg, arg2, arg3, arg4);
	}

	/// <summary>
	/// Returns ArrayComparer.bxfv of the nonce, whereas GetNonce returns the stored array itself.
	/// </summary>
	public byte[] GetNonceCopy()
	{
		return ArrayComparer.bxfv(nonce);
	}

	public byte[] GetTagCopy()
	{
		return ArrayComparer.bxfv(tag);
	}

	public EncodingParameters GetHeader()
	{
		return parameters;
	}

	public int GetIterations()
	{
		return iterations;
	}

	public override bool Equals(object other)
	{
		// A reference match short-circuits; otherwise iterations, header equality and both byte
		// arrays, compared with ArrayComparer.bxfu, must all agree.
		if (this == other)
		{
			return true;
		}
		EncryptedBlob blob = other as EncryptedBlob;
		if (blob != null && iterations == blob.iterations && object.Equals(parameters, blob.parameters) && ArrayComparer.bxfu(nonce, blob.nonce))
		{
			return ArrayComparer.bxfu(tag, blob.tag);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Folds the same four fields with multiplier 31, starting from iterations, so it tracks
		// exactly what Equals compares.
		int num = iterations;
		num = 31 * num + okk.dddb(parameters);
		num = 31 * num + ArrayComparer.bxfu(nonce);
		return 31 * num + ArrayComparer.bxfu(tag);
	}

	public byte[] ToBytes()
	{
		// Field order follows Read: header id, nonce, iterations, then tag.
		return BinaryEncoder.cnvg().cnvg(parameters.GetId()).cnvg(nonce)
			.cnvg(iterations)
			.cnvg(tag)
			.cnvh();
	}

	internal StreamCipher2 BuildContext(Hashable pathData)
	{
		ByteBuffer3 buffer = BufferWriter.axij(parameters);
		BufferWriter.axij(nonce, buffer);
		BufferWriter.axij(iterations, buffer);
		// The dbce value is cast to short before it is written, so the buffer takes the short
		// overload.
		BufferWriter.axij((short)BitStreamCodec.dbce, buffer);
		BufferWriter.axij(pathData.duos(), buffer);
		return new StreamCipher2(this, pathData, buffer);
	}

	/// <summary>
	/// Builds the same buffer as BuildContext, but the final bytes come from the provider's ddsf(),
	/// and the cipher keeps the provider rather than a Hashable.
	/// </summary>
	internal StreamCipher2 BuildPayloadContext(KeyProvider salt)
	{
		ByteBuffer3 buffer = BufferWriter.axij(parameters);
		BufferWriter.axij(nonce, buffer);
		BufferWriter.axij(iterations, buffer);
		BufferWriter.axij((short)BitStreamCodec.dbce, buffer);
		BufferWriter.axij(salt.ddsf().duos(), buffer);
		return new StreamCipher2(this, salt, buffer);
	}

	/// <summary>
	/// Returns the stored array directly; changes made by a caller alter this blob's equality and
	/// hash.
	/// </summary>
	public byte[] GetNonce()
	{
		return nonce;
	}

	public byte[] GetTag()
	{
		return tag;
	}
}
