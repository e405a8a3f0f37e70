/*
 * Wraps a RectangleF as a create-from-rectangle region action with value equality: two instances
 * are equal when their runtime types match and their rectangles compare equal, and the hash comes
 * from the same rectangle, so equal actions hash alike.
 */
using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class CreateFromRectangleRegionAction : RegionAction
    {
        private RectangleF rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.RegionActions.CreateFromRectangleRegionAction" /> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public CreateFromRectangleRegionAction(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

        public override object GetShape()
        {
            // RectangleF is a struct, so this returns a boxed copy; changing it does not alter the
            // stored field.
            return this.rectangle;
        }

        public override RegionActionType GetActionType()
        {
            return RegionActionType.CreateFromRectangle;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != this.GetType())
                return false;

            return EqualsRectangle((CreateFromRectangleRegionAction) obj);
        }

        public override int GetHashCode()
        {
            return this.rectangle.GetHashCode();
        }

        protected bool EqualsRectangle(CreateFromRectangleRegionAction toCompare)
        {
            // The object cast calls Equals(object), which compares the other rectangle's location
            // and size.
            return this.rectangle.Equals((object)toCompare.rectangle);
        }
    }
}
