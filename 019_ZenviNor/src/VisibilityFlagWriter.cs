/// <summary>
/// Reads one byte and turns the flag on only if its low bit is set; writes 1 or 0 for the flag.
/// </summary>
internal sealed class VisibilityFlagWriter : ViewportObject
{
	public override void ReadBody()
	{
		if ((ReadByteValue() & 1) > 0)
		{
			SetIsOn(true);
		}
	}

	public override void Process(BitWriter5 writer)
	{
		int num = (IsOn() ? 1 : 0);
		reader.WriteByte((byte)num);
	}
}
