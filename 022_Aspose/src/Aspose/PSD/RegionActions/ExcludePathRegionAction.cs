/*
 * Stores one GraphicsPath as a serializable action tagged ExcludePath.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class ExcludePathRegionAction : RegionAction
    {
        private GraphicsPath graphicsPath;

        public ExcludePathRegionAction(GraphicsPath a)
        {
            graphicsPath = a;
        }

        /// <summary>
        /// Returns the constructor's path typed as object, and ExcludePath marks it as a path.
        /// </summary>
        public override object GetData()
        {
            return graphicsPath;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.ExcludePath;
        }
    }
}
