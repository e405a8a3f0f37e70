/*
 * Holds a Region as an exclude-other-region action and returns that same reference from GetShape.
 * Equality and hashing defer to the stored Region, and a null region hashes to 0.
 */
using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class ExcludeOtherRegionAction : RegionAction
    {
        private Region region;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.RegionActions.ExcludeOtherRegionAction" /> class.
        /// </summary>
        /// <param name="region">The region.</param>
        public ExcludeOtherRegionAction(Region region)
        {
            this.region = region;
        }

        public override object GetShape()
        {
            return this.region;
        }

        public override RegionActionType GetActionType()
        {
            return RegionActionType.ExcludeOtherRegion;
        }

        public override bool Equals(object obj)
        {
            // The object cast makes this a reference comparison, so the same instance
            // short-circuits to true.
            if ((object)this != obj)
            {
                var excludeOtherRegionAction = obj as ExcludeOtherRegionAction;
                return excludeOtherRegionAction != null && this.Equals(excludeOtherRegionAction);
            }

            return true;
        }

        public override int GetHashCode()
        {
            if (this.region == null)
                return 0;

            return this.region.GetHashCode();
        }

        private bool Equals(ExcludeOtherRegionAction other)
        {
            // The two-argument call resolves to the static object.Equals, so two null regions are
            // equal and a single null is not.
            return Equals(this.region, other.region);
        }
    }
}
