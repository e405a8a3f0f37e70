using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Draw Closed Curve
    /// </summary>
    public sealed class EmfPlusDrawClosedCurve : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private float _tension;


        /// <summary>
        /// The curve passes through these points and is closed back to the first one.
        /// </summary>
        private PointF[] _pointData;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawClosedCurve"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusDrawClosedCurve(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
        /// <value>The object id.</value>
        public byte ObjectId
        {
            get
            {
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }


        /// <summary>
        /// Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // Bit 14 is the same compressed flag that the other drawing records use.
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
                // Bit 11 marks point offsets relative to the previous point, as in the Beziers
                // record.
                return this.CheckFlag(11);
            }
            set
            {
                this.SetFlag(11, value);
            }
        }


        /// <summary>
        /// Gets or sets the tension.
        /// </summary>
        /// <value>The tension.</value>
        public float Tension
        {
            get
            {
                // The tension is stored without any range check. Any float value is accepted.
                return _tension;
            }
            set
            {
                _tension = value;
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
