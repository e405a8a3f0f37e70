/*
 * A math-object handler that reports OMathPara as its type, accepts only OMath children, and keeps
 * justification under one numeric attribute key.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class OfficeMathParagraphFilter : MathObjectHandler
{
	public OfficeMathParagraphFilter()
	{
	}

	internal override bool IsArgumentNode(Node node)
	{
		// The cast to OfficeMath is reached only after the NodeType check passes, so other nodes
		// never reach fhfc().
		return node.NodeType == NodeType.OfficeMath && ((OfficeMath)node).fhfc().GetMathObjectType() == MathObjectType.OMath;
	}

	override internal MathObjectType GetMathObjectType()
	{
		return MathObjectType.OMathPara;
	}

	internal OfficeMathJustification Justification()
	{
		return (OfficeMathJustification)eeky(15010);
	}

	internal void Justification(OfficeMathJustification value)
	{
		// Uses the same key as the getter; the third argument is false only for CenterGroup.
		eekw(15010, value, value != OfficeMathJustification.CenterGroup);
	}
}
