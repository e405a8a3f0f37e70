/*
 * A serializable action tagged MakeInfinite with no stored field.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class MakeInfiniteRegionAction : RegionAction
    {
        public MakeInfiniteRegionAction()
        {
        }

        /// <summary>
        /// Returns null on every call, because this kind needs no data.
        /// </summary>
        public override object GetData()
        {
            return null;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.MakeInfinite;
        }
    }
}
