/*
 * Holds a Region object and returns it from GetShape with the IntersectVsOtherRegion action type;
 * only that region drives equality and hashing.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class IntersectVsOtherRegionAction : RegionAction
    {
        [SerializedAttribute]
        private Region region;

        public IntersectVsOtherRegionAction(Region region)
        {
            this.region = region;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.region;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.IntersectVsOtherRegion;
        }

        /// <summary>
        /// After the reference check, any other type fails the cast. That includes another region
        /// action holding the very same Region, so it compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                IntersectVsOtherRegionAction other = obj as IntersectVsOtherRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// A null region hashes to 0. This stays consistent with IsEqualTo, where object.Equals
        /// counts two null regions as equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.region == null)
            {
                return 0;
            }

            return this.region.GetHashCode();
        }

        private bool IsEqualTo(IntersectVsOtherRegionAction other)
        {
            return object.Equals(this.region, other.region);
        }
    }
}
