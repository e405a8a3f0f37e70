/*
 * Holds one RectangleF as a serializable action tagged Xor.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class XorRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public XorRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        /// <summary>
        /// Returns the constructor's rectangle typed as object, and the Xor tag marks it as a
        /// rectangle.
        /// </summary>
        public override object GetData()
        {
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Xor;
        }
    }
}
