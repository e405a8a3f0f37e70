using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class CreateFromPathRegionAction : RegionAction
    {
        /// <summary>
        /// Kept by reference; the path is not copied, so changes made to it afterwards affect this
        /// step.
        /// </summary>
        private GraphicsPath graphicsPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.RegionActions.CreateFromPathRegionAction" /> class.
        /// </summary>
        /// <param name="path">Graphics path</param>
        public CreateFromPathRegionAction(GraphicsPath path)
        {
            this.graphicsPath = path;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The value object.</returns>
        public override object GetShape()
        {
            return this.graphicsPath;
        }

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        /// <returns>Operation type</returns>
        public override RegionActionType GetActionType()
        {
            return RegionActionType.CreateFromPath;
        }

        /// <summary>Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.</summary>
        /// <param name="obj">Another object to compare to.</param>
        public override bool Equals(object obj)
        {
            // Reference check; the same instance short-circuits to true.
            if (this != obj)
            {
                // Fails for null and for other action types, including other path-based actions,
                // so those compare unequal.
                var fromPathRegion = obj as CreateFromPathRegionAction;
                return fromPathRegion != null && Equals(fromPathRegion);
            }

            return true;
        }

        /// <summary>Serves as the default hash function.</summary>
        public override int GetHashCode()
        {
            // Null path gives hash 0, consistent with two null-path actions being equal.
            if (this.graphicsPath == null)
                return 0;

            return this.graphicsPath.GetHashCode();
        }

        private bool Equals(CreateFromPathRegionAction other)
        {
            // Null-aware comparison: both null is equal, otherwise the path decides.
            return Equals(this.graphicsPath, other.graphicsPath);
        }
    }
}
