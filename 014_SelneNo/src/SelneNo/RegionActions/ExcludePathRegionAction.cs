/*
 * Holds a GraphicsPath as an exclude-path action and returns that same reference from GetShape;
 * equality and hashing defer to the stored path, and a null path hashes to 0.
 */
using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class ExcludePathRegionAction : RegionAction
    {
        private GraphicsPath graphicsPath;

        public ExcludePathRegionAction(GraphicsPath path)
        {
            this.graphicsPath = path;
        }

        public override object GetShape()
        {
            return this.graphicsPath;
        }

        public override RegionActionType GetActionType()
        {
            return RegionActionType.ExcludePath;
        }

        public override bool Equals(object obj)
        {
            // The reference check comes first, so an instance always equals itself before the type
            // test.
            if ((object)this != obj)
            {
                var excludePathRegion= obj as ExcludePathRegionAction;
                return excludePathRegion != null && this.Equals(excludePathRegion);
            }

            return true;
        }

        public override int GetHashCode()
        {
            if (this.graphicsPath == null)
                return 0;

            return this.graphicsPath.GetHashCode();
        }

        private bool Equals(ExcludePathRegionAction other)
        {
            // The static object.Equals treats two nulls as equal; otherwise GraphicsPath's own
            // Equals decides.
            return Equals(this.graphicsPath, other.graphicsPath);
        }
    }
}
