namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Fill Path
    /// </summary>
    public sealed class EmfPlusFillPath : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private int _brushId;
        #endregion

        // Emf Plus Fill Path
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusFillPath" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusFillPath(EmfPlusRecord source)
            : base(source)
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        /// <value><c>true</c> if this instance is color; otherwise, <c>false</c>.</value>
        public bool IsColor
        {
            get
            {
                // When bit 15 is set, BrushId holds a colour value instead of a brush object id.
                return this.CheckFlag(15);
            }
            set
            {
                this.SetFlag(15, value);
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
                // The path to fill is the object named by this id, which is stored in the record
                // flags.
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }


        /// <summary>
        /// Gets or sets the brush id.
        /// </summary>
        /// <value>The brush id.</value>
        public int BrushId
        {
            get
            {
                return _brushId;
            }
            set
            {
                _brushId = value;
            }
        }
        #endregion
    }
}
