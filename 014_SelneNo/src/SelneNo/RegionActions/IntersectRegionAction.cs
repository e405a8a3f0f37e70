/*
 * Holds a rectangle and reports it through GetShape with the IntersectRegion action type; equality
 * and hashing follow that rectangle alone.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class IntersectRegionAction : RegionAction
    {
        [SerializedAttribute]
        private RectangleF rectangle;

        public IntersectRegionAction(RectangleF rectangle)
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
            return RegionActionType.IntersectRegion;
        }

        /// <summary>
        /// This IsEqualTo is public, unlike the private IsEqualTo of the sibling actions, so it
        /// does its own null and identity checks before comparing rectangles. Equals reaches it
        /// only after running its own identity and type checks.
        /// </summary>
        public bool IsEqualTo(IntersectRegionAction other)
        {
            if (other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            return this.rectangle.Equals(other.rectangle);
        }

        public override bool Equals(object obj)
        {
            // A null obj or any type other than IntersectRegionAction makes the cast null, so the
            // result is false.
            if ((object)this != obj)
            {
                IntersectRegionAction other = obj as IntersectRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        public override int GetHashCode()
        {
            return this.rectangle.GetHashCode();
        }
    }
}
