/*
 * Darken blending passes a channel to jsb only when the backdrop is not lighter; e.g. default 50
 * with backdrop 100 returns 50 unchanged.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class DarkenBlend : BlendModeBase
{
	public DarkenBlend() : base(BlendMode.Darken)
	{
	}

	public override byte Blend(byte DefaultValue, byte BackdropValue, byte Result, byte opacityBlender, byte opacity)
	{
		if (BackdropValue <= DefaultValue)
		{
			return jsb(DefaultValue, BackdropValue, opacityBlender, opacity, Result);
		}
		return DefaultValue;
	}
}
