/*
 * Holds one Region as a serializable action tagged ComplementVsOther, and GetData returns that
 * Region typed as object.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class ComplementVsOtherRegionAction : RegionAction
    {
        private Region region;

        /// <summary>
        /// The constructor is the only place this field is set.
        /// </summary>
        public ComplementVsOtherRegionAction(Region a)
        {
            region = a;
        }

        public override object GetData()
        {
            return region;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.ComplementVsOther;
        }
    }
}
