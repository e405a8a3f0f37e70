namespace SelneNo
{
    /// <summary>
    /// Image resolution setting.
    /// </summary>
    public class ResolutionSetting
    {
        /// <summary>
        /// Both values start at 0 when the parameterless constructor is used.
        /// </summary>
        private double horizontalResolution;
        private double verticalResolution;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResolutionSetting"/> class.
        /// </summary>
        public ResolutionSetting()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResolutionSetting"/> class.
        /// </summary>
        /// <param name="horizontalResolution">Horizontal resolution in DPI.</param>
        /// <param name="verticalResolution">Vertical resolution in DPI.</param>
        public ResolutionSetting(double horizontalResolution, double verticalResolution)
        {
            // Values are stored as given; zero, negative or NaN input is not rejected here.
            this.horizontalResolution = horizontalResolution;
            this.verticalResolution = verticalResolution;
        }

        /// <summary>
        /// Gets or sets the horizontal resolution in DPI.
        /// </summary>
        public double HorizontalResolution
        {
            // The setter accepts any double without range checks.
            get { return this.horizontalResolution; }
            set { this.horizontalResolution = value; }
        }

        /// <summary>
        /// Gets or sets the vertical resolution in DPI.
        /// </summary>
        public double VerticalResolution
        {
            get { return this.verticalResolution; }
            set { this.verticalResolution = value; }
        }
    }
}
