/*
 * Keeps one Region as a serializable action tagged UnionVsOther.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class UnionVsOtherRegionAction : RegionAction
    {
        private Region region;

        public UnionVsOtherRegionAction(Region a)
        {
            region = a;
        }

        /// <summary>
        /// Returns the constructor's Region typed as object, and UnionVsOther marks it as a Region.
        /// </summary>
        public override object GetData()
        {
            return region;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.UnionVsOther;
        }
    }
}
