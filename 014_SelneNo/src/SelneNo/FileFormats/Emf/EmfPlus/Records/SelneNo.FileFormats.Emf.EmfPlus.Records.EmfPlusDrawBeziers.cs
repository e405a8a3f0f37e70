using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
	/// <summary>
    /// Emf plus draw bezier
    /// </summary>
    public sealed class EmfPlusDrawBeziers : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields

        private PointF[] _pointData;
        #endregion

        // Emf Plus Draw Bezier
        /// <summary>
        /// Emf Plus Draw Bezier
        /// </summary>
        public EmfPlusDrawBeziers(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties

        /// <summary>
        ///  Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // Flag bit 14 marks compressed point data, so points are read in a compact integer
                // form instead of as floats.
                return this.CheckFlag(14);
            }
            set
            {
                this.SetFlag(14, value);
            }
        }

        /// <summary>
        /// Whether the point data is relative.
        /// </summary>
        public bool Relative
        {
            get
            {
                // Flag bit 11 marks relative point data. When it is set, each point is an offset
                // from the one before it.
                return this.CheckFlag(11);
            }
            set
            {
                this.SetFlag(11, value);
            }
        }


        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>The object id.</value>
        public byte ObjectId
        {
            get
            {
                // The object id is taken from the record flags, not from a separate field. Setting
                // it therefore changes Flags.
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }


        /// <summary>
        /// Gets or sets the point data.
        /// </summary>
        /// <value>The point data.</value>
        public PointF[] PointData
        {
            get
            {
                // The array is returned as it is, without a copy. Changes made by a caller show up
                // in this record.
                return _pointData;
            }
            set
            {
                _pointData = value;
            }
        }
        #endregion
    }
}
