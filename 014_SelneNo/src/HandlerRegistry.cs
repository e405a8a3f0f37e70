/*
 * Builds a fixed table from blend modes to blender objects once, in the static constructor, and
 * answers lookups from it through GetHandler. One blender instance is created per listed mode, so
 * every caller asking for the same mode gets the same shared object for as long as the process
 * runs. Modes not added here make GetHandler return null instead of throwing, so callers must
 * check the result.
 */
using System.Collections.Generic;

/// <summary>
/// Provides the pixel blender for each blend mode.
/// </summary>
internal static class HandlerRegistry
{
    /// <summary>
    /// The handlers
    /// </summary>
    private static Dictionary<BlendModeKind, PixelBlender3> handlers;

    /// <summary>
    /// Initializes static members of the <see cref="HandlerRegistry"/> class.
    /// </summary>
    static HandlerRegistry()
    {
        // Dictionary.Add throws on a duplicate key, so listing a mode twice would make type
        // initialization fail with a TypeInitializationException on first use of the class.
        handlers = new Dictionary<BlendModeKind, PixelBlender3>();
        // PassThrough and Normal get two separate ByteMixer instances rather than one shared
        // object.
        handlers.Add(BlendModeKind.PassThrough, new ByteMixer());
        handlers.Add(BlendModeKind.Normal, new ByteMixer());
        handlers.Add(BlendModeKind.Dissolve, new DitherProcessor());
        handlers.Add(BlendModeKind.ColorBurn, new ColorBurnBlend());
        handlers.Add(BlendModeKind.DarkerColor, new DarkerColorBlend());
        handlers.Add(BlendModeKind.Darken, new DarkenBlend());
        handlers.Add(BlendModeKind.Difference, new ByteChannelFilter());
        handlers.Add(BlendModeKind.Exclusion, new ExclusionBlend());
        handlers.Add(BlendModeKind.Subtract, new SubtractAndCombine());
        handlers.Add(BlendModeKind.Divide, new ColorDodgeBlend());
        handlers.Add(BlendModeKind.HardLight, new HardLightBlend());
        handlers.Add(BlendModeKind.HardMix, new ChannelBlender());
        handlers.Add(BlendModeKind.Lighten, new PaethPredictor());
        handlers.Add(BlendModeKind.LinearBurn, new ByteChannelBlender());
        handlers.Add(BlendModeKind.ColorDodge, new PixelMixer());
        handlers.Add(BlendModeKind.LinearDodge, new SaturatingAddPixel());
        handlers.Add(BlendModeKind.LighterColor, new LighterColorBlend());
        handlers.Add(BlendModeKind.LinearLight, new SoftLightBlend());
        handlers.Add(BlendModeKind.Multiply, new MultiplyBlend());
        handlers.Add(BlendModeKind.Overlay, new OverlayBlender());
        handlers.Add(BlendModeKind.PinLight, new PinLightBlend());
        handlers.Add(BlendModeKind.Screen, new ScreenBlend());
        handlers.Add(BlendModeKind.SoftLight, new SoftLightChannelBlend());
        handlers.Add(BlendModeKind.VividLight, new OverlayBlender2());
        handlers.Add(BlendModeKind.Hue, new ChannelInterpolator());
        handlers.Add(BlendModeKind.Saturation, new ChannelMixer2());
        handlers.Add(BlendModeKind.Color, new PixelBlender2());
        handlers.Add(BlendModeKind.Luminosity, new ChannelMixer());
    }

    /// <summary>
    /// Gets the handler.
    /// </summary>
    /// <param name="kind">The blend mode.</param>
    /// <returns>The pixel blender, or <c>null</c> if the mode is unknown.</returns>
    public static PixelBlender3 GetHandler(BlendModeKind kind)
    {
        // The ContainsKey check turns an unlisted mode into null, where the indexer alone would
        // throw KeyNotFoundException.
        return handlers.ContainsKey(kind) ? handlers[kind] : null;
    }
}
