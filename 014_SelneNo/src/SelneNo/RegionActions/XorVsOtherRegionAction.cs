/*
 * Holds a Region object and returns it from GetShape with the XorVsOtherRegion action type;
 * equality and hashing depend only on that region.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class XorVsOtherRegionAction : RegionAction
    {
        [SerializedAttribute]
        private Region region;

        public XorVsOtherRegionAction(Region region)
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
            return RegionActionType.XorVsOtherRegion;
        }

        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                XorVsOtherRegionAction other = obj as XorVsOtherRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// A null region hashes to 0, the same value for every action holding null, which IsEqualTo
        /// also treats as equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.region == null)
            {
                return 0;
            }

            return this.region.GetHashCode();
        }

        /// <summary>
        /// object.Equals returns true for two null regions and false when exactly one is null;
        /// otherwise it uses the region's own Equals.
        /// </summary>
        private bool IsEqualTo(XorVsOtherRegionAction other)
        {
            return object.Equals(this.region, other.region);
        }
    }
}
