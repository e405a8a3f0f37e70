/*
 * Blend function bound to the Darken blend mode through its base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;
internal sealed class DarkenBlendMode : BlendFunction
{
	public DarkenBlendMode() : base(BlendMode.Darken)
	{
	}
}
