/// <summary>
/// Holds a print command in the inherited ceoo field and a byte array payload, which is returned
/// and replaced as the same array object.
/// </summary>
internal sealed class PayloadBlock2 : ElementHolder2
{
	internal byte[] payload;

	public PayloadBlock2(ConvertContext context, PrintCommand command, byte[] payload)
		: base(context)
	{
		ceoo = command;
		this.payload = payload;
	}

	public byte[] GetPayload4()
	{
		return payload;
	}

	public void SetPayload(byte[] value)
	{
		payload = value;
	}
}
