/// <summary>
/// Copies source.epcy() into a new Cue; Accept calls akkq, then dlvt.
/// </summary>
internal sealed class ForwardingNode : Cue
{
	public ForwardingNode(Cue source)
		: base(source.epcy().ToArray())
	{
	}

	public override void Accept(UpdateContext context)
	{
		context.akkq(this);
		context.dlvt(this);
	}
}
