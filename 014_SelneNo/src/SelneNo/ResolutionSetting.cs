namespace SelneNo

{
    /// <summary>

    /// ResolutionSettings class provides resolution properties applied for RasterImage

    /// </summary>

    public class ResolutionSetting

    {

        /// <summary>
        /// Both values come from the only constructor, so an instance never lacks either. Zero,
        /// negative or NaN values are stored as given, since nothing here checks them.
        /// </summary>
        private double _horizontalResolution;

        private double _verticalResolution;



        /// <summary>

        /// Initializes a new instance of the <see cref="ResolutionSetting">ResolutionSettings</see> class.

        /// </summary>

        /// <param name="horizontalResolution">Horizontal resolution value.</param>

        /// <param name="verticalResolution">Vertical resolution value.</param>

        public ResolutionSetting(double horizontalResolution, double verticalResolution)

        {

            this._horizontalResolution = horizontalResolution;

            this._verticalResolution = verticalResolution;

        }



        /// <summary>

        /// Gets or sets image horizontal resolution value.

        /// </summary>

        public double HorizontalResolution

        {

            get { return this._horizontalResolution; }

            // Setting one resolution leaves the other unchanged.
            set { this._horizontalResolution = value; }

        }



        /// <summary>

        /// Gets or sets image vertical resolution value.

        /// </summary>

        public double VerticalResolution

        {

            get { return this._verticalResolution; }

            set { this._verticalResolution = value; }

        }

    }

}
