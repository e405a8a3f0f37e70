/// <summary>
/// Builds a 12-byte kind-2137 payload with byte 4 at 1, which only SetFlag(false) changes, setting
/// it to 0.
/// </summary>
internal sealed class BinaryRecord3 : PayloadRecord {
	internal BinaryRecord3()
	{
		base.SetKind(2137);
		base.SetSize(12);
		this.payload = new byte[(int)base.GetSize()];
		this.payload[0] = 89;
		this.payload[1] = 8;
		this.payload[4] = 1;
	}
	internal void SetFlag(bool enabled)
	{
		if (!enabled)
		{
			this.payload[4] = 0;
		}
	}
}
