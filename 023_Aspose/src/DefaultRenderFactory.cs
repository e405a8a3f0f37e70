/*
 * Ignores the state, graphics and device context and returns RenderResult.iqw().
 */
using System.Drawing;

internal sealed class DefaultRenderFactory : FactoryBase2
{
	public DefaultRenderFactory()
	{
	}

	internal override RenderResult CreateResult(ParentState state, Graphics graphics, MetafileDeviceContext context)
	{
		return RenderResult.iqw();
	}
}
