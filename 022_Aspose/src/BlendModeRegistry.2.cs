/*
 * Maps each BlendMode value to a blending object built once in the static constructor and hands
 * that object out on lookup. All 28 registrations happen before the first call to
 * GetBlendOperation, and nothing changes the dictionary afterwards, so every lookup for a mode
 * returns the same shared instance. A mode without an entry yields null rather than an exception,
 * so callers must check the result.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.Blending;

internal static class BlendModeRegistry
{
  /// <summary>
  /// Filled only by the static constructor. Keys must be unique, so adding a mode twice there would
  /// throw ArgumentException; because that happens in a type initializer, the whole class would
  /// then fail with TypeInitializationException.
  /// </summary>
  private static Dictionary<BlendMode, BlendModeBase> operations;

  static BlendModeRegistry()
  {
    BlendModeRegistry.operations = new Dictionary<BlendMode, BlendModeBase>();
    // PassThrough and Normal both get a NormalBlendFunction, but as two separate instances, so the
    // objects returned for them are not reference-equal.
    BlendModeRegistry.operations.Add(BlendMode.PassThrough, (BlendModeBase) new NormalBlendFunction());
    BlendModeRegistry.operations.Add(BlendMode.Normal, (BlendModeBase) new NormalBlendFunction());
    BlendModeRegistry.operations.Add(BlendMode.Dissolve, (BlendModeBase) new DissolveBlend());
    BlendModeRegistry.operations.Add(BlendMode.ColorBurn, (BlendModeBase) new ColorBurnBlend());
    BlendModeRegistry.operations.Add(BlendMode.ColorDodge, (BlendModeBase) new ColorDodgeBlend());
    BlendModeRegistry.operations.Add(BlendMode.Darken, (BlendModeBase) new DarkenBlend());
    BlendModeRegistry.operations.Add(BlendMode.Difference, (BlendModeBase) new DifferenceBlend());
    BlendModeRegistry.operations.Add(BlendMode.Exclusion, (BlendModeBase) new ExclusionBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.Subtract, (BlendModeBase) new SubtractBlend());
    BlendModeRegistry.operations.Add(BlendMode.Divide, (BlendModeBase) new DivideBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.HardLight, (BlendModeBase) new HardLightBlend());
    BlendModeRegistry.operations.Add(BlendMode.HardMix, (BlendModeBase) new HardMixBlender());
    BlendModeRegistry.operations.Add(BlendMode.Lighten, (BlendModeBase) new LightenBlend());
    BlendModeRegistry.operations.Add(BlendMode.LinearBurn, (BlendModeBase) new LinearBurnBlend());
    BlendModeRegistry.operations.Add(BlendMode.DarkerColor, (BlendModeBase) new DarkerColorBlend());
    BlendModeRegistry.operations.Add(BlendMode.LinearDodge, (BlendModeBase) new LinearDodgeBlend());
    BlendModeRegistry.operations.Add(BlendMode.LighterColor, (BlendModeBase) new LighterColorBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.LinearLight, (BlendModeBase) new LinearLightBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.Multiply, (BlendModeBase) new MultiplyBlend());
    BlendModeRegistry.operations.Add(BlendMode.Overlay, (BlendModeBase) new OverlayBlend());
    BlendModeRegistry.operations.Add(BlendMode.PinLight, (BlendModeBase) new PinLightBlend());
    BlendModeRegistry.operations.Add(BlendMode.Screen, (BlendModeBase) new ScreenBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.SoftLight, (BlendModeBase) new SoftLightBlender());
    BlendModeRegistry.operations.Add(BlendMode.VividLight, (BlendModeBase) new VividLightBlend());
    BlendModeRegistry.operations.Add(BlendMode.Hue, (BlendModeBase) new HueBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.Saturation, (BlendModeBase) new SaturationBlend());
    BlendModeRegistry.operations.Add(BlendMode.Color, (BlendModeBase) new ColorBlendMode());
    BlendModeRegistry.operations.Add(BlendMode.Luminosity, (BlendModeBase) new LuminosityBlend());
  }

  public static BlendModeBase GetBlendOperation(BlendMode mode)
  {
    // Returns null for a BlendMode with no entry, such as an integer cast to BlendMode outside the
    // registered set. A registered mode always maps to a non-null object.
    return BlendModeRegistry.operations.ContainsKey(mode) ? BlendModeRegistry.operations[mode] : (BlendModeBase) null;
  }
}
