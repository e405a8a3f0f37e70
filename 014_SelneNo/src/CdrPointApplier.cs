/// <summary>
/// Point node whose ApplyTo runs the given 2D transform on its point; Clone copies that point into
/// a new node.
/// </summary>
internal sealed class CdrPointApplier : CdrPointNode
{
	public CdrPointApplier()
	{
	}

	public override void ApplyTo(Transform2D transform)
	{
		point.Transform(transform);
	}

	public override CdrPointNode Clone()
	{
		CdrPointApplier clone = new CdrPointApplier();
		clone.SetPoint(GetPoint());
		return clone;
	}
}
