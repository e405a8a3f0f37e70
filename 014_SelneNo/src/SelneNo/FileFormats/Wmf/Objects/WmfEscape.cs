/*
 * Pairs an escape kind with its parsed payload record, and both are plain settable values.
 */
using SelneNo.Exceptions;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Escape record
    /// </summary>
    public class WmfEscape : WmfObject
    {
        private WmfMetafileEscapes fEscapeType;

        public WmfMetafileEscapes EscapeType
        {
            get { return this.fEscapeType; }
            set { this.fEscapeType = value; }
        }

        /// <summary>
        /// Nothing checks the payload's actual type against EscapeType, so setting one leaves the
        /// other unchanged.
        /// </summary>
        private WmfEscapeRecordBase fEscapeRecord;

        public WmfEscapeRecordBase EscapeRecord
        {
            get { return this.fEscapeRecord; }
            set { this.fEscapeRecord = value; }
        }
    }
}
