/// <summary>
/// Reads a 16-bit owner code, then optional 16-bit flags, and replaces the caller's record with a
/// new info object built from it.
/// </summary>
internal sealed class MessageHeaderReader : HeaderReaderBase
{
	public MessageHeaderReader()
	{
	}

	internal override bool Read(ref RecordBase4 record, System.IO.Stream stream)
	{
		RecordInfo3 info = new RecordInfo3(record);
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
		ushort num = binaryReader.ReadUInt16();
		if (System.Enum.IsDefined(typeof(RecordOwner), (object)num))
		{
			info.SetOwner((RecordOwner)num);
		}
		else
		{
			// An undefined owner code rejects the read and leaves the caller's record unchanged.
			return false;
		}
		if (info.lsz() > 4u)
		{
			info.SetFlags(binaryReader.ReadInt16());
		}
		record = info;
		return true;
	}
}
