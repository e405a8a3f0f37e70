/*
 * Stores one Matrix as a serializable action tagged Transform.
 */
using System;

namespace Aspose.PSD.RegionActions
{
    [Serializable]
    internal sealed class TransformRegionAction : RegionAction
    {
        private Matrix transform;

        public TransformRegionAction(Matrix a)
        {
            transform = a;
        }

        /// <summary>
        /// Returns the Matrix given to the constructor typed as object, and Transform marks it as a
        /// Matrix.
        /// </summary>
        public override object GetData()
        {
            return transform;
        }

        public override RegionActionKind GetKind()
        {
            return RegionActionKind.Transform;
        }
    }
}
