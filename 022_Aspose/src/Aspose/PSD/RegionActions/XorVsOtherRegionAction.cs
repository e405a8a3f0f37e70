/*
 * Holds one Region as a serializable action tagged XorVsOther.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class XorVsOtherRegionAction : RegionAction
    {
        private Region region;

        public XorVsOtherRegionAction(Region a)
        {
            region = a;
        }

        /// <summary>
        /// Returns the constructor's Region typed as object, and XorVsOther marks it as a Region.
        /// </summary>
        public override object GetData()
        {
            return region;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.XorVsOther;
        }
    }
}
