/*
 * Holds one GraphicsPath as a serializable action tagged XorPath.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class XorPathRegionAction : RegionAction
    {
        private GraphicsPath graphicsPath;

        public XorPathRegionAction(GraphicsPath a)
        {
            graphicsPath = a;
        }

        /// <summary>
        /// Returns the constructor's path typed as object, and the XorPath tag marks it as a path.
        /// </summary>
        public override object GetData()
        {
            return graphicsPath;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.XorPath;
        }
    }
}
