/*
 * Holds a GraphicsPath and returns it from GetShape with the IntersectPath action type; only that
 * path takes part in equality and hashing.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class IntersectPathRegionAction : RegionAction
    {
        [SerializedAttribute]
        private GraphicsPath graphicsPath;

        public IntersectPathRegionAction(GraphicsPath graphicsPath)
        {
            this.graphicsPath = graphicsPath;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.graphicsPath;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.IntersectPath;
        }

        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                IntersectPathRegionAction other = obj as IntersectPathRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// A null path hashes to 0 instead of throwing. Two actions with null paths are equal under
        /// IsEqualTo, so they also share this hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.graphicsPath == null)
            {
                return 0;
            }

            return this.graphicsPath.GetHashCode();
        }

        /// <summary>
        /// object.Equals treats two null paths as equal and one null path as unequal, and otherwise
        /// defers to the path's own Equals.
        /// </summary>
        private bool IsEqualTo(IntersectPathRegionAction other)
        {
            return object.Equals(this.graphicsPath, other.graphicsPath);
        }
    }
}
