/// <summary>
/// Writes the result of scx() to the builder under packet tag 7.
/// </summary>
internal sealed class AcceptingVisitor: ElementVisitorBase
{
	public override void Accept( PacketWriter builder )
	{
		int tag = 7;
		builder.ajws( (PacketTag)tag, scx(), true );
	}
}
