/*
 * Every call returns a new PolylineCommandSet.
 */
using SelneNo;

[TagAttribute]
internal sealed class EffectHandlerFactory : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		return new PolylineCommandSet();
	}
}
