using System;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Base class of the vector path records.
    /// </summary>
    public abstract class VectorPathRecord
    {
        /// <summary>
        /// The block as read from the file, assigned by subclasses. It can be null when a record is
        /// built without data.
        /// </summary>
        internal byte[] rawData;

        /// <summary>
        /// Gets the type of records.
        /// </summary>
        public abstract VectorPathType Type { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorPathRecord"/> class.
        /// </summary>
        protected VectorPathRecord()
        {
            
        }

        /// <summary>
        /// Every record takes a fixed 26 bytes, whatever the length of rawData.
        /// </summary>
        internal int GetSize()
        {
            return 26;
        }
    }
}
