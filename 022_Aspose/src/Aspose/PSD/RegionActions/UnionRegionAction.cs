/*
 * Keeps one RectangleF as a serializable action tagged Union.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class UnionRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public UnionRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        /// <summary>
        /// Returns the constructor's rectangle typed as object, and the Union tag marks it as a
        /// rectangle.
        /// </summary>
        public override object GetData()
        {
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Union;
        }
    }
}
