/*
 * Holds a rectangle and returns it from GetShape with the XorRegion action type; equality and
 * hashing depend only on the rectangle.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class XorRegionAction : RegionAction
    {
        [SerializedAttribute]
        private RectangleF rectangle;

        public XorRegionAction(RectangleF rectangle)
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
            return RegionActionType.XorRegion;
        }

        /// <summary>
        /// Casting this to object keeps the first test a reference comparison. Different instances
        /// then go through the type cast and the rectangle comparison in IsEqualTo.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                XorRegionAction other = obj as XorRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// The rectangle is hashed directly, with no null case.
        /// </summary>
        public override int GetHashCode()
        {
            return this.rectangle.GetHashCode();
        }

        private bool IsEqualTo(XorRegionAction other)
        {
            return this.rectangle.Equals(other.rectangle);
        }
    }
}
