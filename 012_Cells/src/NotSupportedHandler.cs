/// <summary>
/// Resolve rejects every request by throwing ProtocolException2 with code 80.
/// </summary>
internal class NotSupportedHandler : ListOwner
{
	public virtual IBlockCodec Resolve(BaseMessage message, int offset, int count)
	{
		throw new ProtocolException2((byte)80);
	}
}
