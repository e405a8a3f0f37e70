/// <summary>
/// InstanceState built from an existing state, carrying a public byte array Data that starts null.
/// </summary>
internal sealed class PayloadBlock : InstanceState
{
	public byte[] Data;

	public PayloadBlock(InstanceState state)
		: base(state)
	{
	}
}
