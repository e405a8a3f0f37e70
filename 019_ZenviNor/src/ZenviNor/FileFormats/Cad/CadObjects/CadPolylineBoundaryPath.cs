using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Polyline boundary path
    /// </summary>
    public class CadPolylineBoundaryPath : object
    {
        /// <summary>
        /// Path contains bulge
        /// </summary>
        bool hasBulge;

        /// <summary>
        /// Path is closed
        /// </summary>
        bool isClosed;

        /// <summary>
        /// Max array len
        /// </summary>
        int maxArrayLen;

        /// <summary>
        /// Children objects
        /// </summary>
        System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadBaseEntity> objects;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadPolylineBoundaryPath"/> class.
        /// </summary>
        public CadPolylineBoundaryPath()
        {
            // The list starts empty rather than null, so callers can add child entities without a
            // check; the Objects setter can still replace it with null.
            this.objects = new System.Collections.Generic.List<CadBaseEntity>();
        }

        /// <summary>
        /// Gets or sets a bulge flag
        /// </summary>
        public bool HasBugle
        {
            // The property name is spelled HasBugle; it reads and writes the same hasBulge field.
            get { return this.hasBulge; }
            set { this.hasBulge = value; }
        }

        /// <summary>
        /// Gets or sets a close flag
        /// </summary>
        public bool IsClosed
        {
            get { return this.isClosed; }
            set { this.isClosed = value; }
        }

        /// <summary>
        /// Gets or sets a max array length
        /// </summary>
        public int MaxArrayLen
        {
            // Stored as given, with no range check; zero or negative values are kept as is.
            get { return this.maxArrayLen; }
            set { this.maxArrayLen = value; }
        }

        /// <summary>
        /// Gets or sets the objects for the boundary
        /// </summary>
        public System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadBaseEntity> Objects
        {
            // Returns the live list, not a copy, so changes made through it alter this boundary
            // directly.
            get { return this.objects; }
            set { this.objects = value; }
        }
    }
}
