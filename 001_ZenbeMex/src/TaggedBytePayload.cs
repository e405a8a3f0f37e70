/// <summary>
/// A TaggedPayload binary record whose data is either taken as given or built as a kind byte, an
/// ArchiveFormat byte, then the payload. GetKind and GetMode read bytes 0 and 1, and GetData
/// returns a new copy of everything after them, so the data needs at least two bytes.
/// </summary>
internal sealed class TaggedBytePayload : BinaryRecord5
{
	public TaggedBytePayload(bool flag, bool extraFlag, byte[] data) : base(RecordKind2.TaggedPayload, flag, extraFlag, data)
	{
	}

	public TaggedBytePayload(bool flag, PayloadKind kind, ArchiveFormat format, byte[] data) : base(RecordKind2.TaggedPayload, flag, false, BuildPayload(kind, format, data))
	{
	}

	private static byte[] BuildPayload(PayloadKind kind, ArchiveFormat format, byte[] data)
	{
		byte[] payload = new byte[2 + data.Length];
		payload[0] = (byte)kind;
		payload[1] = (byte)format;
		System.Array.Copy(data, 0, payload, 2, data.Length);
		return payload;
	}

	public PayloadKind GetKind()
	{
		return (PayloadKind)(int)Data[0];
	}

	public ArchiveFormat GetMode()
	{
		return (ArchiveFormat)(int)Data[1];
	}

	public byte[] GetData()
	{
		byte[] result = new byte[Data.Length - 2];
		System.Array.Copy(Data, 2, result, 0, result.Length);
		return result;
	}
}
