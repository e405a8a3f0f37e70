/*
 * Holds a GraphicsPath and returns it from GetShape with the UnionPath action type; only the path
 * takes part in equality and hashing.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class UnionPathRegionAction : RegionAction
    {
        [SerializedAttribute]
        private GraphicsPath graphicsPath;

        public UnionPathRegionAction(GraphicsPath graphicsPath)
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
            return RegionActionType.UnionPath;
        }

        /// <summary>
        /// Identity returns true at once. Otherwise obj must be a UnionPathRegionAction, so
        /// IntersectPath or XorPath actions wrapping the same path are not equal to this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                UnionPathRegionAction other = obj as UnionPathRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// Returns 0 for a null path so hashing never dereferences it.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.graphicsPath == null)
            {
                return 0;
            }

            return this.graphicsPath.GetHashCode();
        }

        private bool IsEqualTo(UnionPathRegionAction other)
        {
            return object.Equals(this.graphicsPath, other.graphicsPath);
        }
    }
}
