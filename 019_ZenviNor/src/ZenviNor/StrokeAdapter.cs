/*
 * Wraps a stroke layer effect and exposes its settings under stroke names, forwarding each get and
 * set straight to the wrapped HatchFill.
 */
using System;

namespace ZenviNor
{
    [StringValue]
    internal sealed class StrokeAdapter : ColorWrapperBase
    {
        private readonly HatchFill effect;

        internal StrokeAdapter(IDrawingState image)
        {
            // The effect must report LayerEffect.Stroke or construction throws; it must also be a
            // HatchFill, or the cast below throws InvalidCastException.
            if (image.GetSettings() != LayerEffect.Stroke)
            {
                throw new Exception(ResourceStrings2.GetString(-923668349));
            }

            effect = (HatchFill)image;
        }

        /// <summary>
        /// Pairs map by code, not by name: Enabled uses IsLocked, Width uses Spacing, Fill uses
        /// Layout, Locked uses IsDirty, Color uses FillResult and Transparency uses Flags.
        /// </summary>
        public bool GetEnabled()
        {
            return effect.IsLocked();
        }

        public void SetEnabled(bool value)
        {
            effect.SetIsLocked(value);
        }

        public LineAlignment GetAlignment()
        {
            return effect.Alignment();
        }

        public void SetAlignment(LineAlignment value)
        {
            effect.SetAlignment(value);
        }

        public int GetWidth()
        {
            return effect.Spacing();
        }

        /// <summary>
        /// ShapeRenderer6 sets this from a shape's opacity truncated to int, which ends up in the
        /// effect's Spacing.
        /// </summary>
        public void SetWidth(int value)
        {
            effect.SetSpacing(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ArgbColor4 Fill()
        {
            return effect.GetLayout();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void Fill(ArgbColor4 value)
        {
            effect.SetLayout(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool Locked()
        {
            return effect.GetIsDirty();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void Locked(bool value)
        {
            effect.SetIsDirty(value);
        }

        public ChangeNotifier4 GetColor()
        {
            return effect.GetFillResult();
        }

        public void SetColor(ChangeNotifier4 value)
        {
            effect.ApplyFillResult(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public byte Transparency()
        {
            return effect.GetFlags();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void Transparency(byte value)
        {
            effect.SetFlags(value);
        }
    }
}
