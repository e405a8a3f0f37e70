/// <summary>
/// Reads one box payload and wraps it as XMP metadata when it starts with Constants2.KeyBytes,
/// otherwise as a UUID box; both get the same numeric type code.
/// </summary>
internal sealed class SignatureAwareReader : RawLoaderBase
{
	#region Constructors

	public SignatureAwareReader()
	{
	}

	#endregion

	#region Methods

	protected override BlockWriter ReadPayload(System.IO.Stream stream)
	{
		System.Byte[] payload;
		System.Int64 length = ReadBoxLength(stream, ref headerLength);
		System.Boolean isXmp;
		System.Int64 start = stream.Position;
		isXmp = false;
		if (length >= Constants2.KeyBytes.Length)
		{
			System.Byte[] signature = new byte[Constants2.KeyBytes.Length];
			stream.Read(signature, 0, signature.Length);
			if (ByteComparer.BytesEqual(signature, Constants2.KeyBytes))
            {
				isXmp = true;
			}
		}

		// Rewinds so the signature bytes stay part of the payload.
		stream.Position = start;
		System.Int64 available = System.Math.Max(0L, stream.Length - start);
		// A declared length longer than the rest of the stream is cut to the bytes that remain.
		if (length > available)
		{
			length = available;
		}

		payload = new byte[length];
		System.Int32 offset = 0;
		// Stream.Read may return fewer bytes than asked for, so reading repeats; a read that
		// returns 0 before the buffer is full throws EndOfStreamException.
		while (offset < payload.Length)
		{
			System.Int32 read = stream.Read(payload, offset, payload.Length - offset);
			if (read <= 0)
			{
				throw new System.IO.EndOfStreamException();
			}
			offset += read;
		}
		BlockWriter block = isXmp ? new XmpMetadataBlock(1970628964, payload) : (BlockWriter)new Jpeg2000UuidBox(1970628964, payload);
		return block;
	}

	#endregion
}
