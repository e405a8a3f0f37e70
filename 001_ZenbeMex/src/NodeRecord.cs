/// <summary>
/// Command that commits by setting its clip's opacity to ammh(); two records are equivalent when
/// ammi matches and MathUtil.efpg accepts both ammh values.
/// </summary>
internal sealed class NodeRecord : CommandBase
{
	private readonly TimelineClip clip;

	public NodeRecord(float d, TimelineClip e) : base(d, e)
	{
		clip = e;
	}

	public override void Commit()
	{
		clip.SetOpacity(ammh());
	}

	public override bool IsEquivalentTo(NodeRecord d)
	{
		return ammi() == d.ammi() && MathUtil.efpg(ammh(), d.ammh());
	}
}
