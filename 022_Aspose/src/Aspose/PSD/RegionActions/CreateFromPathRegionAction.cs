/*
 * Carries one GraphicsPath as a serializable action tagged CreateFromPath.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class CreateFromPathRegionAction : RegionAction
    {
        private GraphicsPath graphicsPath;

        public CreateFromPathRegionAction(GraphicsPath a)
        {
            graphicsPath = a;
        }

        /// <summary>
        /// Returns the constructor's path typed as object, and the kind tag says which type it
        /// holds.
        /// </summary>
        public override object GetData()
        {
            return graphicsPath;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.CreateFromPath;
        }
    }
}
