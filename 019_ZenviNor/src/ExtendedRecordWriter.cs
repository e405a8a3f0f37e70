/// <summary>
/// Writes the short flags with high bits set according to which handles are given, then writes each
/// chosen handle as a BitStreamCodec variable-length integer on the owner stream.
/// </summary>
internal sealed class ExtendedRecordWriter : RecordWriter3
{
	public ExtendedRecordWriter(BitWriter5 writer) : base(writer)
	{
	}

	/// <summary>
	/// -32768 sets bit 15 (0x8000), so flags 1 with only a first handle, unmarked, goes out as
	/// 0x8001 followed by that handle. Marked records get 0x8000 and 0x4000, plus 0x2000 and the
	/// second handle when one exists. The first handle is not written for marked records.
	/// </summary>
	public override void WriteRecord(int flags, System.Nullable<int> firstHandle, System.Nullable<int> secondHandle, bool marked)
	{
		bool hasFirst = firstHandle.HasValue;
		bool hasSecond = secondHandle.HasValue;
		if (marked)
		{
			if (!hasSecond)
			{
				flags |= -32768;
				flags |= 0x4000;
				base.WriteShort(flags);
				return;
			}
		}
		if (marked)
		{
			flags |= -32768;
			flags |= 0x4000;
			flags |= 0x2000;
			base.WriteShort(flags);
			WriteSecondHandle(secondHandle.Value);
			return;
		}
		if (!hasSecond && !hasFirst)
		{
			base.WriteShort(flags);
			return;
		}
		if (hasFirst && !hasSecond)
		{
			flags |= -32768;
			WriteShort(flags);
			WriteFirstHandle(firstHandle.Value);
			return;
		}
		if (!hasFirst)
		{
			flags |= 0x2000;
			WriteShort(flags);
			WriteSecondHandle(secondHandle.Value);
			return;
		}
		flags |= -32768;
		flags |= 0x2000;
		WriteShort(flags);
		WriteFirstHandle(firstHandle.Value);
		WriteSecondHandle(secondHandle.Value);
	}

	public override void WriteFirstHandle(int value)
	{
		BitStreamCodec codec = new BitStreamCodec(GetOwner());
		codec.WriteVarInt(value);
	}

	public override void WriteSecondHandle(int value)
	{
		BitStreamCodec codec = new BitStreamCodec(GetOwner());
		codec.WriteVarInt(value);
	}
}
