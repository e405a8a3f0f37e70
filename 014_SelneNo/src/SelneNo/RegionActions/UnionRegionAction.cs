/*
 * Holds a rectangle and returns it from GetShape with the UnionRegion action type; the rectangle
 * alone decides equality and hash.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class UnionRegionAction : RegionAction
    {
        [SerializedAttribute]
        private RectangleF rectangle;

        public UnionRegionAction(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.rectangle;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.UnionRegion;
        }

        /// <summary>
        /// For example, two UnionRegionAction instances built from equal rectangles are distinct
        /// references. They fail the first test, pass the cast, and are then found equal through
        /// IsEqualTo.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                UnionRegionAction other = obj as UnionRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// There is no null check here, unlike in the path, Region and Matrix actions.
        /// </summary>
        public override int GetHashCode()
        {
            return this.rectangle.GetHashCode();
        }

        private bool IsEqualTo(UnionRegionAction other)
        {
            return this.rectangle.Equals(other.rectangle);
        }
    }
}
