using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class ComplementRegionAction : RegionAction
    {
        /// <summary>
        /// RectangleF is a struct, so the action keeps its own copy and later changes by the caller
        /// do not reach it.
        /// </summary>
        private RectangleF rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.RegionActions.ComplementRegionAction" /> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public ComplementRegionAction(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The value object.</returns>
        public override object GetShape()
        {
            return rectangle;
        }

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        /// <returns>Operation type</returns>
        public override RegionActionType GetActionType()
        {
            return RegionActionType.ComplementRegion;
        }

        /// <summary>Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.</summary>
        /// <param name="obj">Another object to compare to.</param>
        public override bool Equals(object obj)
        {
            // Reference check first; identical instances are equal without comparing rectangles.
            if (this != obj)
            {
                // Null or any other action type gives null here and so compares unequal.
                var complementRegion = obj as ComplementRegionAction;
                return complementRegion != null && Equals(complementRegion);
            }

            return true;
        }

        /// <summary>Serves as the default hash function.</summary>
        public override int GetHashCode()
        {
            // Equal rectangles give equal hashes, matching the value comparison in Equals.
            return rectangle.GetHashCode();
        }

        private bool Equals(ComplementRegionAction other)
        {
            // The rectangle is boxed to reach Equals(object), which compares position and size by
            // value.
            return rectangle.Equals((object)other.rectangle);
        }
    }
}
