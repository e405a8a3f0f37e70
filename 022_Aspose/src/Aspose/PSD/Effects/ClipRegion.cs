/*
 * Applies a clipping change to a Graphics as an image effect. ApplyToGraphics lets Action edit the
 * current clip, or else replaces the clip with Clip, or else resets it when both are null, so
 * Action wins when both are set. Equality and hashing combine the base effect with Action and
 * Clip.
 */
using System;
using System.Drawing;
using Aspose.PSD.Extensions;

namespace Aspose.PSD.Effects
{
    [Serializable]
    internal sealed class ClipRegion : ImageEffect
    {
        public ClipRegion()
        {
        }

        public RegionAction Action { get; set; }

        public Region Clip { get; set; }

        protected override void ApplyToGraphics(RasterImage image, Bitmap bitmap, Graphics g)
        {
            if (Action != null)
            {
                // The Clip getter hands back a Region copy, so it is edited, assigned back and
                // then disposed.
                var gdi = g.Clip;
                Action.ApplyToGdiRegion(gdi);
                g.Clip = gdi;
                gdi.Dispose();
            }
            else if (Clip != null)
            {
                // Disposes the copy the getter just returned; the live clip is then replaced.
                g.Clip.Dispose();
                using (var region = Clip.ToGdiRegion())
                {
                    g.SetClip(region, System.Drawing.Drawing2D.CombineMode.Replace);
                }
            }
            else
            {
                g.Clip.Dispose();
                g.ResetClip();
            }
        }

        protected bool IsEquivalentTo(ClipRegion other)
        {
            return base.IsEquivalentTo(other) && Equals(Action, other.Action) && Equals(Clip, other.Clip);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return IsEquivalentTo((ClipRegion) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null Action or Clip adds 0 to the hash.
                return (base.GetHashCode() * 397 ^ (Action != null ? Action.GetHashCode() : 0)) * 397 ^
                       (Clip != null ? Clip.GetHashCode() : 0);
            }
        }
    }
}
