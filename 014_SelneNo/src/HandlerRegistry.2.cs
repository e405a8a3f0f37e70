/*
 * Maps each blend mode to a blender object. All the blenders are created once in the static
 * constructor and shared by every caller. FindHandler returns null for a mode that was never
 * registered.
 */
using System.Collections.Generic;

internal static class HandlerRegistry
{
	private static Dictionary<BlendMode, AlphaBlender> handlers;

	static HandlerRegistry()
	{
		handlers = new Dictionary<BlendMode, AlphaBlender>();
		// Dictionary.Add throws on a duplicate key, so each mode can be registered here only once.
		// PassThrough and Normal each get their own AlphaBlender2 instance.
		handlers.Add(BlendMode.PassThrough, new AlphaBlender2());
		handlers.Add(BlendMode.Normal, new AlphaBlender2());
		handlers.Add(BlendMode.Dissolve, new DitheredFilter());
		handlers.Add(BlendMode.ColorBurn, new ChannelBlender());
		handlers.Add(BlendMode.ColorDodge, new mha());
		handlers.Add(BlendMode.Darken, new ByteMinimumBlend());
		handlers.Add(BlendMode.Difference, new ScanlineFilter2());
		handlers.Add(BlendMode.Exclusion, new ScreenBlendOperator());
		handlers.Add(BlendMode.Subtract, new ClampedDifferenceFilter());
		handlers.Add(BlendMode.Divide, new ColorDodgeBlendMode());
		handlers.Add(BlendMode.HardLight, new OverlayBlendMode2());
		handlers.Add(BlendMode.HardMix, new SaturatingBlender());
		handlers.Add(BlendMode.Lighten, new ByteBlendOperator());
		handlers.Add(BlendMode.LinearBurn, new LinearBurnBlendMode());
		handlers.Add(BlendMode.DarkerColor, new hoz());
		handlers.Add(BlendMode.LinearDodge, new SaturatedSumPredictor());
		handlers.Add(BlendMode.LighterColor, new eja());
		handlers.Add(BlendMode.LinearLight, new OverlayBlendMode());
		handlers.Add(BlendMode.Multiply, new AlphaBlendOperation2());
		handlers.Add(BlendMode.Overlay, new ehs());
		handlers.Add(BlendMode.PinLight, new ScalingCurve());
		handlers.Add(BlendMode.Screen, new ScreenBlendMode());
		handlers.Add(BlendMode.SoftLight, new sk());
		handlers.Add(BlendMode.VividLight, new SoftLightBlendMode());
		handlers.Add(BlendMode.Hue, new HueBlendMode());
		handlers.Add(BlendMode.Saturation, new ehr());
		handlers.Add(BlendMode.Color, new ScaledPixelFilter());
		handlers.Add(BlendMode.Luminosity, new AlphaBlendOperation());
	}

	public static AlphaBlender FindHandler(BlendMode mode)
	{
		// The ContainsKey check turns a missing mode into a null result instead of a
		// KeyNotFoundException, so callers must check for null.
		if (HandlerRegistry.handlers.ContainsKey(mode))
		{
			return HandlerRegistry.handlers[mode];
		}
		return null;
	}
}
