/*
 * Gradient overlay layer effect built from a descriptor. It holds blend mode, opacity, dither,
 * reverse and alignment flags along with its own gradient fill settings, and it listens for
 * changes to those settings.
 */
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using System;

namespace Aspose.PSD
{
  internal sealed partial class GradientOverlayEffect2 : LayerEffectBase
  {
    private BlendMode blendMode;
    private byte opacity;
    private bool dither;
    private GradientFillSettings gradientSettings;
    private bool reverse;
    /// <summary>
    /// Alignment with the layer starts enabled. The other flags start false.
    /// </summary>
    private bool alignWithLayer = true;

    public GradientOverlayEffect2(DescriptorStructure descriptor)
      : base(descriptor, LayerEffectsTypes.GradientOverlay)
    {
      this.gradientSettings = new GradientFillSettings();
      // The handler is attached to the fresh settings object before ApplyDefaults runs, so it is
      // already in place when the defaults are applied.
      this.gradientSettings.SubscribeChanged(new EventHandler(this.OnGradientSettingsChanged));
      this.ApplyDefaults();
    }
  }
}
