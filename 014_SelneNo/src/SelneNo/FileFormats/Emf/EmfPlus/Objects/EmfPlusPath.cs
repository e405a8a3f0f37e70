using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// A GraphicsPath object is stored in a path
    /// </summary>
    public sealed class EmfPlusPath : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Flags
        /// </summary>
        private EmfPlusPathPointFlags pathPointFlags;
        /// <summary>
        /// Points of the path
        /// </summary>
        private PointF[] pathPoints;
        /// <summary>
        /// Path point types
        /// </summary>
        private EmfPlusBasePointType[] pathPointTypes;
        /// <summary>
        /// Gets or sets the path point flags.
        /// </summary>
        /// <value>The path point flags.</value>
        public EmfPlusPathPointFlags PathPointFlags
        {
            get { return this.pathPointFlags; }
            set { this.pathPointFlags = value; }
        }
        /// <summary>
        /// Gets or sets the path points.
        /// </summary>
        /// <value>The path points.</value>
        public PointF[] PathPoints
        {
            // Points and their types are held in separate arrays. Nothing here checks that their
            // lengths match or that either is non-null.
            get { return this.pathPoints; }
            set { this.pathPoints = value; }
        }
        /// <summary>
        /// Gets or sets the path point types.
        /// </summary>
        /// <value>The path point types.</value>
        public EmfPlusBasePointType[] PathPointTypes
        {
            // Stored by reference like PathPoints, so a caller that edits the array edits the
            // path.
            get { return this.pathPointTypes; }
            set { this.pathPointTypes = value; }
        }
    }
}
