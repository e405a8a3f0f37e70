/*
 * Wraps one Region as a serializable action tagged IntersectVsOther.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class IntersectVsOtherRegionAction : RegionAction
    {
        private Region region;

        public IntersectVsOtherRegionAction(Region a)
        {
            region = a;
        }

        /// <summary>
        /// Returns the Region given to the constructor typed as object, and the tag marks it as a
        /// Region.
        /// </summary>
        public override object GetData()
        {
            return region;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.IntersectVsOther;
        }
    }
}
