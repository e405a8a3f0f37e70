/// <summary>
/// Node filter whose kind is Function and which also accepts function-name math objects.
/// </summary>
internal sealed class FunctionNameFilter : NodeFilter
{
	public FunctionNameFilter()
	{
	}

	internal override bool Matches(ZenbeMex.Node node)
	{
		if (base.Matches(node))
		{
			return true;
		}
		// Checking NodeType first means the cast to OfficeMath runs only on OfficeMath nodes.
		return node.NodeType == ZenbeMex.NodeType.OfficeMath && ((ZenbeMex.Math.OfficeMath)(object)node).GetMathObject().ObjectKind() == ZenbeMex.Math.MathObjectType.FunctionName;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.Math.MathObjectType ObjectKind()
	{
		return ZenbeMex.Math.MathObjectType.Function;
	}
}
