/*
 * Holds mutable drawing state: a target owner, a transform matrix, a projection matrix, a clip
 * region, an excluded region and a bounds rectangle, each read and replaced through its own getter
 * and setter. Getters return the stored objects themselves, so changing a returned Matrix or
 * Region changes this state.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
namespace Aspose.Drawing
{
    internal sealed class RenderState
    {
        private ActionOwner target;
        /// <summary>
        /// A new Matrix is the identity and a new Region is infinite, so until they are replaced
        /// the transform changes nothing and the regions cover everything.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();
        private System.Drawing.Region excludedRegion = new System.Drawing.Region();

        private System.Drawing.Drawing2D.Matrix projection = new System.Drawing.Drawing2D.Matrix();
        private System.Drawing.Region clipRegion = new System.Drawing.Region();
        private System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;

        internal ActionOwner GetTarget()
        {
            return this.target;
        }

        internal void SetTarget(ActionOwner value)
        {
            this.target = value;
        }

        internal System.Drawing.Region GetClipRegion()
        {
            return this.clipRegion;
        }

        /// <summary>
        /// Stores the given reference as is, so the caller and this state share the region; the
        /// region it replaces is not disposed here.
        /// </summary>
        internal void SetClipRegion(System.Drawing.Region value)
        {
            this.clipRegion = value;
        }

        internal System.Drawing.Rectangle GetBounds()
        {
            return this.bounds;
        }

        internal void SetBounds(System.Drawing.Rectangle value)
        {
            this.bounds = value;
        }

        internal System.Drawing.Drawing2D.Matrix GetTransform()
        {
            return transform;
        }

        internal void SetTransform(System.Drawing.Drawing2D.Matrix value)
        {
            transform = value;
        }



        public System.Drawing.Drawing2D.Matrix GetProjection()
        {
            return this.projection;
        }

        public void SetProjection(System.Drawing.Drawing2D.Matrix value)
        {
            this.projection = value;
        }

        internal System.Drawing.Region GetExcludedRegion()
        {
            return excludedRegion;
        }

        internal void SetExcludedRegion(System.Drawing.Region value)
        {
            excludedRegion = value;
        }
        }
}
