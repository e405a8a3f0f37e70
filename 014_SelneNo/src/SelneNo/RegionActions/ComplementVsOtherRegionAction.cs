using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class ComplementVsOtherRegionAction : RegionAction
    {
        /// <summary>
        /// The region is held by reference, so equality and hashing depend on how Region defines
        /// them.
        /// </summary>
        private Region region;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplementVsOtherRegionAction"/> class.
        /// </summary>
        /// <param name="region">The region.</param>
        public ComplementVsOtherRegionAction(Region region)
        {
            this.region = region;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>
        /// The value object.
        /// </returns>
        public override object GetShape()
        {
            return region;
        }

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        /// <returns>Operation type.</returns>
        public override RegionActionType GetActionType()
        {
            return RegionActionType.ComplementVsOtherRegion;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="toCompare">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current
        /// object; otherwise, false.
        /// </returns>
        public override bool Equals(object toCompare)
        {
            // Null is never equal, and the exact runtime type must match, so the cast below cannot
            // fail; a subclass instance would compare unequal.
            return 
                !ReferenceEquals(toCompare, null) &&
                (ReferenceEquals(this, toCompare) || 
                toCompare.GetType() == GetType() && 
                EqualsRegion((ComplementVsOtherRegionAction) toCompare));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // A null region hashes to 0 so that two actions without a region hash alike, as Equals
            // treats them as equal.
            if (ReferenceEquals(region, null))
                return 0;

            return region.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified complement vs other region is equal.
        /// </summary>
        /// <param name="toCompare">To compare.</param>
        protected bool EqualsRegion(ComplementVsOtherRegionAction toCompare)
        {
            // Static object.Equals: two null regions are equal, one null is not, otherwise the
            // region's own Equals decides.
            return Equals(region, toCompare.region);
        }
    }
}
