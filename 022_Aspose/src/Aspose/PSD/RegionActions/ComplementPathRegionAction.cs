/*
 * Wraps one GraphicsPath as a serializable action tagged ComplementPath, and GetData returns that
 * path typed as object.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class ComplementPathRegionAction : RegionAction
    {
        /// <summary>
        /// Readonly, so it is assigned only in the constructor.
        /// </summary>
        private readonly GraphicsPath graphicsPath;

        public ComplementPathRegionAction(GraphicsPath a)
        {
            graphicsPath = a;
        }

        public override object GetData()
        {
            return graphicsPath;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.ComplementPath;
        }
    }
}
