using System;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Path fill rule record
    /// </summary>
    public class PathFillRuleRecord : VectorPathRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathFillRuleRecord"/> class.
        /// </summary>
        public PathFillRuleRecord()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathFillRuleRecord" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public PathFillRuleRecord(byte[] data)
        {
        }

        /// <summary>
        /// Gets the type of records.
        /// </summary>
        public override VectorPathType Type
        {
            // A fixed kind, used by WrapRecord to choose the fill-rule wrapper.
            get { return VectorPathType.PathFillRuleRecord; }
        }
    }
}
