using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Draw Curve
    /// </summary>
    public sealed class EmfPlusDrawCurve : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private int _numSegments;


        /// <summary>
        /// The tension controls how sharply the cardinal curve bends at each point.
        /// </summary>
        private float _tension;


        /// <summary>
        /// The array is kept by reference, so the caller and this record share the same points.
        /// </summary>
        private PointF[] _pointData;
        #endregion

        // draw curve
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusDrawCurve"/> class.
        /// </summary>
        public EmfPlusDrawCurve(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties

        /// <summary>
        /// Whether a compressed representation is used.
        /// </summary>
        public bool Compressed
        {
            get
            {
                return this.CheckFlag(14);
            }
            set
            {
                this.SetFlag(14, value);
            }
        }

        /// <summary>
        /// Gets or sets the object id.
        /// </summary>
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
        /// Gets or sets the tension.
        /// </summary>
        /// <value>The tension.</value>
        public float Tension
        {
            get
            {
                return _tension;
            }
            set
            {
                _tension = value;
            }
        }


        /// <summary>
        /// Gets or sets the num segments.
        /// </summary>
        /// <value>The num segments.</value>
        public int NumSegments
        {
            get
            {
                // The segment count is not checked against the length of PointData. Keeping the
                // two consistent is left to the caller.
                return _numSegments;
            }
            set
            {
                _numSegments = value;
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
