/// <summary>
/// Carries the base data of an existing record plus a payload and a 16-bit value, read and set
/// through plain accessors.
/// </summary>
internal sealed class ExtendedContext : RecordBase4
{
	private jUZ payload;

	private short extraValue;

	internal ExtendedContext(RecordBase4 record)
		: base(record)
	{
	}

	internal jUZ GetPayload()
	{
		return payload;
	}

	internal void SetPayload(jUZ value)
	{
		payload = value;
	}

	internal short GetExtraValue()
	{
		return extraValue;
	}

	internal void SetExtraValue(short num)
	{
		extraValue = num;
	}
}
