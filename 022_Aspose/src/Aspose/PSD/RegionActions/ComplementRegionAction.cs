/*
 * Holds one RectangleF as a serializable action tagged Complement.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class ComplementRegionAction : RegionAction
    {
        private RectangleF rectangle;

        public ComplementRegionAction(RectangleF a)
        {
            rectangle = a;
        }

        /// <summary>
        /// Returns the stored rectangle typed as object, and GetKind's Complement tag tells which
        /// type to expect.
        /// </summary>
        public override object GetData()
        {
            return rectangle;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Complement;
        }
    }
}
