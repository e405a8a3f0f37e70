namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Emf Plus Fill Region
    /// </summary>
    public sealed class EmfPlusFillRegion : EmfPlusDrawingRecordType
    {
        // Fields
        // -------------------------------------------
        #region Fields
        private int _brushId;
        #endregion
        
        // EMF+ FillRegion Record
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusFillRegion"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusFillRegion(EmfPlusRecord source)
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
                // The region to fill is the object named by this id, which is stored in the record
                // flags.
                return this.GetObjectId();
            }
            set
            {
                this.SetObjectId(value);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is color.
        /// </summary>
        /// <value><c>true</c> if this instance is color; otherwise, <c>false</c>.</value>
        public bool IsColor
        {
            get
            {
                return this.CheckFlag(15);
            }
            set
            {
                this.SetFlag(15, value);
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
