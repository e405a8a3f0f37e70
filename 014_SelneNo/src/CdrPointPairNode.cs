/*
 * Point node that carries a start point and an end point in addition to the inherited point.
 * ApplyTo transforms all three in turn, and Clone builds a new node from the three values read
 * through the getters.
 */
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrPointPairNode : CdrPointNode
{
	private PointD startPoint;

	private PointD endPoint;

	public PointD GetStartPoint()
	{
		return startPoint;
	}

	public void SetStartPoint(PointD A_1)
	{
		this.startPoint = A_1;
	}

	public PointD GetEndPoint()
	{
		return endPoint;
	}

	public void SetEndPoint(PointD A_1)
	{
		this.endPoint = A_1;
	}

	public override void ApplyTo(Transform2D A_1)
	{
		point.dkoo(A_1);
		startPoint.dkoo(A_1);
		endPoint.dkoo(A_1);
	}

	public override CdrPointNode Clone()
	{
		CdrPointPairNode node = new CdrPointPairNode();
		node.SetPoint(GetPoint());
		node.SetStartPoint(GetStartPoint());
		node.SetEndPoint(GetEndPoint());
		return node;
	}

	public CdrPointPairNode()
	{
	}
}
