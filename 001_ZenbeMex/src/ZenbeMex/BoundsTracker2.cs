/*
 * Caches the owner's bounding box: UpdateBounds copies it from GetOwner, and CreateBoundsShape and
 * IsBoundsEmpty both read that copy, so they reflect the last update; until one runs, the default
 * rectangle makes IsBoundsEmpty return true.
 */
using ZenbeMex;
using SD = System.Drawing;
namespace ZenbeMex
{
    internal sealed class BoundsTracker2 : BoundedItem
    {
        private System.Drawing.RectangleF bounds;
        public BoundsTracker2()
        {
        }
        protected override void UpdateBounds()
        {
            SetBounds(GetOwner().GetBoundingBox());
        }
        public override ZenbeMex.PathGroup CreateBoundsShape()
        {
            return ZenbeMex.PathGroup.FromRectangle(GetBounds());
        }
        public System.Drawing.RectangleF GetBounds()
        {
            return bounds;
        }
        private void SetBounds(System.Drawing.RectangleF value)
        {
            bounds = value;
        }
        public override bool IsBoundsEmpty()
        {
            return GetBounds().IsEmpty;
        }
    }
}
