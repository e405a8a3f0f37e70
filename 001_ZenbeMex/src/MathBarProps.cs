using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Represents a superscript part of a superscript OfficeMath object.
/// </summary>
internal sealed class MathBarProps : MathNode
{
	public MathBarProps()
	{
	}

	/// <summary>
	/// Besides the base match, this also matches an OfficeMath node whose fgyi() object reports
	/// SuperscriptPart, while this node itself reports Superscript.
	/// </summary>
	internal override bool Matches(Node node)
	{
		if (base.Matches(node))
			return true;
		return node.NodeType == NodeType.OfficeMath && ((OfficeMath)node).fgyi().GetMathObjectType() == MathObjectType.SuperscriptPart;
	}

	/// <summary>
	/// Returns a <see cref="MathObjectType.Superscript"/> always.
	/// </summary>
	internal override MathObjectType GetMathObjectType()
	{
		return MathObjectType.Superscript;
	}
}
