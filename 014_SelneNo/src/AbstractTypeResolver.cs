/// <summary>
/// Resolves a CSS property value. A node whose GetDepth returns exactly 12 always gets
/// CssValueSet.atzb, and every other node falls through to the CssProperty resolution.
/// </summary>
internal abstract class AbstractTypeResolver : CssProperty
{
	public override ValueCodeBase ResolveType(INodeTree A_1, StyleResolver A_2)
	{
		if (A_1.GetDepth() == 12)
		{
			return CssValues.CssValueSet.atzb;
		}
		return base.ResolveType(A_1, A_2);
	}

	protected AbstractTypeResolver()
	{
	}
}
