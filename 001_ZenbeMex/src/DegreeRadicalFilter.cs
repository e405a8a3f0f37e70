/*
 * Math handler for radicals. Besides the base rule, IsArgumentNode accepts an OfficeMath node
 * whose own handler reports Degree, and the degree-hidden flag is stored under attribute key
 * 15540.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class DegreeRadicalFilter : MathObjectHandler
{
	public DegreeRadicalFilter()
	{
	}

	internal override bool IsArgumentNode(Node node)
	{
		if (base.IsArgumentNode(node))
		{
			return true;
		}
		if (node.NodeType == NodeType.OfficeMath)
		{
			return ((OfficeMath)node).fhfc().GetMathObjectType() == MathObjectType.Degree;
		}
		return false;
	}

	internal override MathObjectType GetMathObjectType()
	{
		return MathObjectType.Radical;
	}

	internal bool IsDegreeHidden()
	{
		return (bool)this.eeky(15540);
	}

	internal void SetDegreeHidden(bool value)
	{
		this.eekw(15540, value, value);
	}
}
