/*
 * Carries one RectangleF as a serializable action tagged CreateFromRectangle.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class CreateFromRectangleRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public CreateFromRectangleRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        /// <summary>
        /// Returns the constructor's rectangle typed as object, and the kind tag says which type it
        /// holds.
        /// </summary>
        public override object GetData()
        {
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.CreateFromRectangle;
        }
    }
}
