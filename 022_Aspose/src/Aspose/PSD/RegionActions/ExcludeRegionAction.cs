/*
 * Stores one RectangleF as a serializable action tagged Exclude.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class ExcludeRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public ExcludeRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        public override object GetData()
        {
            // Returns the constructor's rectangle typed as object, and Exclude marks it as a
            // rectangle.
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Exclude;
        }
    }
}
