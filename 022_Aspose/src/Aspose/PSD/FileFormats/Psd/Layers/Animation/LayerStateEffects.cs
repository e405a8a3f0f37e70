using System.Collections.Generic;
using System.Linq;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD.FileFormats.Psd.Layers.Animation
{
    /// <summary>
    /// Represents layer effects on specific frame.
    /// </summary>
    public partial class LayerStateEffects
    {
        private List<ILayerEffect> stateEffects;
        private FxDescriptor stateEffectsSource;

        /// <summary>
        /// Callers pass a non-null source here. With null, the else branch in
        /// UpdateStateEffectsSource would act on a list that has not been created yet.
        /// </summary>
        internal LayerStateEffects(FxDescriptor stateEffectsSource)
        {
            this.UpdateStateEffectsSource(stateEffectsSource);
        }

        /// <summary>Used for internal purposes only. Returns framed layer effects source.</summary>
        internal FxDescriptor GetStateEffectsSource()
        {
            return this.stateEffectsSource;
        }

        /// <summary>
        /// This only swaps the source and does not rebuild the effect list, unlike
        /// UpdateStateEffectsSource. Effects can then still reflect the previous source.
        /// </summary>
        internal void SetStateEffectsSource(FxDescriptor stateEffectsSource)
        {
            this.stateEffectsSource = stateEffectsSource;
        }

        /// <summary>Used for internal purposes only. Returns framed layer global effect scale.</summary>
        internal double GetGlobalEffectScale()
        {
            if (this.GetStateEffectsSource() != null)
            {
                return this.GetStateEffectsSource().GetScale();
            }

            // With no source, the scale reads as 100.
            return 100;
        }

        /// <summary>Used for internal purposes only. Sets framed layer global effect scale.</summary>
        internal void SetGlobalEffectScale(double scale)
        {
            if (this.GetStateEffectsSource() == null)
            {
                // Creating an empty descriptor here also rebuilds the effect list from it, so any
                // listed effects are replaced.
                this.UpdateStateEffectsSource(new FxDescriptor());
            }

            this.GetStateEffectsSource().SetScale(scale);
        }

        /// <summary>
        /// Returns true if effects visible otherwise false.
        /// </summary>
        public bool IsVisible
        {
            // No source counts as visible. The getter never creates one; the setter does.
            get { return this.GetStateEffectsSource() == null || this.GetStateEffectsSource().GetMasterFXSwitch();}

            set
            {
                if (this.GetStateEffectsSource() == null)
                {
                    this.UpdateStateEffectsSource(new FxDescriptor());
                }

                this.GetStateEffectsSource().SetMasterFXSwitch(value);
            }
        }

        /// <summary>
        /// Gets effect collection.
        /// </summary>
        public ILayerEffect[] Effects => this.stateEffects.ToArray();

        internal void UpdateStateEffectsSource(FxDescriptor stateEffectsSource)
        {
            this.SetStateEffectsSource(stateEffectsSource);
            if (this.GetStateEffectsSource() != null)
            {
                // Assigns a new list built from the source's effects, replacing the previous list
                // instance.
                this.stateEffects = ArrayConverter.GetEffects(this.GetStateEffectsSource().GetEffects());
            }
            else
            {
                // The list is cleared in place and the source stays null. Effects then returns an
                // empty array, IsVisible reads true and the global scale reads 100.
                this.stateEffects.Clear();
            }
        }

        /// <summary>
        /// Adds drop shadow effect.
        /// </summary>
        public DropShadowEffect AddDropShadow()
        {
            // Every Add method goes through CreateEffect with a color fill, except AddStroke,
            // which passes the caller's fill type. Each cast expects CreateEffect to return the
            // type matching the effect kind.
            return (DropShadowEffect) this.CreateEffect(LayerEffectsTypes.DropShadow, FillType.Color);
        }

        /// <summary>
        /// Adds inner shadow effect.
        /// </summary>
        public InnerShadowEffect AddInnerShadow()
        {
            return (InnerShadowEffect) this.CreateEffect(LayerEffectsTypes.InnerShadow, FillType.Color);
        }

        /// <summary>
        /// Adds the outer glow effect.
        /// </summary>
        public OuterGlowEffect AddOuterGlow()
        {
            return (OuterGlowEffect) this.CreateEffect(LayerEffectsTypes.OuterGlow, FillType.Color);
        }

        /// <summary>
        /// Adds stroke effect.
        /// </summary>
        public StrokeEffect AddStroke(FillType fillType)
        {
            return (StrokeEffect) this.CreateEffect(LayerEffectsTypes.Stroke, fillType);
        }

        /// <summary>
        /// Adds color overlay.
        /// </summary>
        public ColorOverlayEffect AddColorOverlay()
        {
            return (ColorOverlayEffect) this.CreateEffect(LayerEffectsTypes.ColorOverlay, FillType.Color);
        }

        /// <summary>
        /// Adds the gradient overlay.
        /// </summary>
        public GradientOverlayEffect AddGradientOverlay()
        {
            return (GradientOverlayEffect) this.CreateEffect(LayerEffectsTypes.GradientOverlay, FillType.Color);
        }

        /// <summary>
        /// Adds pattern overlay.
        /// </summary>
        public PatternOverlayEffect AddPatternOverlay()
        {
            return (PatternOverlayEffect) this.CreateEffect(LayerEffectsTypes.PatternOverlay, FillType.Color);
        }

        /// <summary>
        /// Removes all effects.
        /// </summary>
        public void ClearLayerStyle()
        {
            // This drops the source entirely. A later scale or visibility setter creates a fresh
            // empty descriptor.
            this.UpdateStateEffectsSource(null);
        }

        /// <summary>
        /// Removes concrete effect at the specified index.
        /// </summary>
        /// <param name="index">Effect index.</param>
        public void RemoveEffectAt(int index)
        {
            // The effect is hidden before it is dropped from the list. An index past the end skips
            // the hide, and RemoveAt then throws ArgumentOutOfRangeException.
            if (index < this.stateEffects.Count)
            {
                this.stateEffects[index].IsVisible = false;
            }

            this.stateEffects.RemoveAt(index);
        }
    }
}
