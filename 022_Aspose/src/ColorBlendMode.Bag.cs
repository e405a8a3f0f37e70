/*
 * A blend function fixed to the Color blend mode through its base.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class ColorBlendMode : BlendFunction
{
	public ColorBlendMode() : base(BlendMode.Color)
	{
	}
}
