/*
 * A serializable action tagged MakeEmpty that carries no value.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class MakeEmptyRegionAction : RegionAction
    {
        public MakeEmptyRegionAction()
        {
        }

        /// <summary>
        /// There is no payload, so this returns null on every call.
        /// </summary>
        public override object GetData()
        {
            return null;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.MakeEmpty;
        }
    }
}
