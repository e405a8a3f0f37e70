namespace SelneNo.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Path fill rule record
    /// </summary>
    [Label]
    public class PathFillRuleRecord : VectorPathRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathFillRuleRecord"/> class.
        /// </summary>
        public PathFillRuleRecord()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="PathFillRuleRecord"/> class.
        /// </summary>
        /// <param name="data">The record data.</param>
        public PathFillRuleRecord(byte[] data) : base()
        {
        }

        /// <summary>
        /// Gets the type of the current vector path record.
        /// </summary>
        public override VectorPathType Type
        {
            get
            {
                return VectorPathType.PathFillRuleRecord;
            }
        }

        /// <summary>
        /// Gets the vector path bytes.
        /// </summary>
        /// <returns>The record bytes.</returns>
        internal override byte[] ToByteArray()
        {
            // Builds a zero-filled record of the base record size and sets only byte 1 to the type
            // value 6.
            byte[] data = new byte[GetOffset()];
            data[1] = 6;
            return data;
        }
    }
}
