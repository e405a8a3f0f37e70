/// <summary>
/// Maps BlendMode values to BlendFunction objects in a table that the static constructor fills once
/// with 28 entries, one for each listed mode. Each entry holds its own instance, so PassThrough and
/// Normal get two separate BlendModeNormalLayer objects rather than a shared one. Nothing else in
/// the class writes to the table after it is built.
/// </summary>
internal static class BlendModeRegistry
{
    /// <summary>
    /// Keyed by blend mode. A mode left out of the list below has no entry, so this table gives it
    /// no function.
    /// </summary>
    static System.Collections.Generic.Dictionary<Aspose.PSD.FileFormats.Core.Blending.BlendMode, BlendFunction> blendFunctions;
    /// <summary>
    /// Runs once, before the class is first used. Dictionary.Add throws on a repeated key, so
    /// listing any mode twice would make this constructor fail. The type would then stay unusable
    /// through TypeInitializationException for the rest of the process.
    /// </summary>
    static BlendModeRegistry()
    {
        blendFunctions = new System.Collections.Generic.Dictionary<Aspose.PSD.FileFormats.Core.Blending.BlendMode, BlendFunction>();
        // PassThrough gets the same function type as Normal, so through this table both modes
        // blend a layer the same way.
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.PassThrough, new BlendModeNormalLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal, new BlendModeNormalLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Dissolve, new DissolveBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.ColorBurn, new ColorBurnBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.ColorDodge, new ColorDodgeBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Darken, new DarkenBlendMode());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Difference, new DifferenceBlendMode());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Exclusion, new ExclusionBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Subtract, new SubtractBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Divide, new DivideBlendHandler());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.HardLight, new HardLightBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.HardMix, new HardMixBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Lighten, new LightenBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.LinearBurn, new LinearBurnBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.DarkerColor, new DarkerColorBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.LinearDodge, new LinearDodgeBlendMode());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.LighterColor, new LighterColorBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.LinearLight, new LinearLightBlendLayer());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Multiply, new MultiplyBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Overlay, new OverlayBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.PinLight, new PinLightBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Screen, new ScreenBlendOperation());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.SoftLight, new SoftLightBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.VividLight, new VividLightBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Hue, new HueBlend());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Saturation, new SaturationBlendOptions());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Color, new ColorBlendMode());
        blendFunctions.Add(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Luminosity, new LuminosityBlendLayer());
    }
}
