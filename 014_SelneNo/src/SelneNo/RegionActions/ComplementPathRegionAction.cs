using System;

namespace SelneNo.RegionActions
{
    [Serializable]
    internal sealed class ComplementPathRegionAction : RegionAction
    {
        /// <summary>
        /// The path is held by reference, not copied, so later changes to the caller's path show
        /// through GetShape and equality.
        /// </summary>
        private readonly GraphicsPath graphicsPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SelneNo.RegionActions.ComplementPathRegionAction" /> class.
        /// </summary>
        /// <param name="path">Graphics path</param>
        public ComplementPathRegionAction(GraphicsPath path)
        {
            graphicsPath = path;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The value object.</returns>
        public override object GetShape()
        {
            return graphicsPath;
        }

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        public override RegionActionType GetActionType()
        {
            return RegionActionType.ComplementPath;
        }

        /// <summary>Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.</summary>
        /// <param name="obj">Another object to compare to.</param>
        public override bool Equals(object obj)
        {
            // The operator is not overloaded here, so this is a reference check; the same instance
            // is equal without comparing the path.
            if (this != obj)
            {
                // The "as" cast yields null for null or any other action type, so those are never
                // equal.
                var complementPathRegion = obj as ComplementPathRegionAction;
                return complementPathRegion != null && Equals(complementPathRegion);
            }

            return true;
        }

        /// <summary>Serves as the default hash function.</summary>
        public override int GetHashCode()
        {
            // A null path hashes to 0, which keeps equal actions with no path on the same hash.
            if (graphicsPath == null)
                return 0;

            return graphicsPath.GetHashCode();
        }

        private bool Equals(ComplementPathRegionAction other)
        {
            // Static object.Equals treats two null paths as equal and otherwise defers to the
            // path's own Equals.
            return Equals(graphicsPath, other.graphicsPath);
        }
    }
}
