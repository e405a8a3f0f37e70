using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfEscape object.
    /// </summary>
    public class WmfEscape : WmfObject
    {
        /// <summary>
        /// Escape type field
        /// </summary>
        private WmfMetafileEscapes escapeType;

        /// <summary>
        /// Esacap record field
        /// </summary>
        private WmfEscapeRecordBase escapeRecord;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfEscape"/> class.
        /// </summary>
        public WmfEscape()
        {
        }

        /// <summary>
        /// Gets or sets escape type
        /// </summary>
        /// <value>Escape type</value>
        public WmfMetafileEscapes EscapeType
        {
            // The escape type is stored apart from the record and is not checked to match the kind
            // of EscapeRecord.
            get { return this.escapeType; }
            set { this.escapeType = value; }
        }

        /// <summary>
        /// Gets or sets escape record
        /// </summary>
        /// <value>Escape recod</value>
        public WmfEscapeRecordBase EscapeRecord
        {
            // Starts as null; it may stay null for escape types that carry no record.
            get { return this.escapeRecord; }
            set { this.escapeRecord = value; }
        }
    }
}
