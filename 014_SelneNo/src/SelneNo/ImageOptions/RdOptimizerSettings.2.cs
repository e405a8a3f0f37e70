namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents rate-distortion optimization <see cref="Settings"/> for optimized quality encoding.
    /// </summary>
    public class RdOptimizerSettings
    {
        /// <summary>
        /// <see cref="MaxPixelValue"/>
        /// </summary>
        private const int MaxPixelValueConst = 255;

        /// <summary>
        ///1 bit per pixel is the default max value.
        /// </summary>
        private const double BppMaxConst = 1;

        /// <summary>
        /// Instance readonly field rather than const. It is fixed at 1 and exposed read-only
        /// through MinQ.
        /// </summary>
        private readonly int MinQConst = 1;
        private int bppScale;
        private double bppMax;
        private int maxQ;
        private int m_maxPixelValue;
        private int m_psnrMax;
        private int lambdaMax;
        private int encodeLevelMask;
        private bool extraSearchFlagEnabled;

        public RdOptimizerSettings()
        {
            // Search passes and refinement steps are stored in fields whose names differ from
            // their accessors; always use the accessor pairs.
            this.SetSearchPasses(3);
            this.SetMaxPixelValue(MaxPixelValueConst);
            this.BppScale = 1000;
            this.MaxQ = 100;
            // False is stored in the flag that GetFastMode returns, so fast mode starts disabled.
            this.SetFastMode(false);
            this.SetPsnrMax(60);
            // BppMax must be kept so that BppScale * BppMax fits in an int. With the defaults this
            // is 1000 * 1.0 = 1000 discretized units.
            this.BppMax = BppMaxConst;
            this.SetRefinementSteps(12);
        }

        /// <summary>
        /// Gets or sets a bits-per-pixel scale that uses for the swath discretization.
        /// Used for discretization of continuous data to discrete, range is [1000;5000].
        /// </summary>
        public int BppScale
        {
            get { return this.bppScale; }
            set { this.bppScale = value; }
        }

        /// <summary>
        /// Gets or sets a bits-per-pixel that uses as maximum bound for the current image.
        /// Maximal bits-per-pixel value.
        /// </summary>
        public double BppMax
        {
            get { return this.bppMax; }
            set { this.bppMax = value; }
        }

        /// <summary>
        /// Gets or sets a maximal quality level.
        /// </summary>
        public int MaxQ
        {
            get { return this.maxQ; }
            set { this.maxQ = value; }
        }

        /// <summary>
        /// Gets a minimal quality level.
        /// </summary>
        public int MinQ
        {
            get { return this.MinQConst; }
        }

        /// <summary>
        /// Gets a maximal pixel value. Max pixel value is determined by the sample bit-depth.
        /// It has floating-point values from 0 to 1.0(saturation).
        /// </summary>
        public int MaxPixelValue
        {
            get { return this.m_maxPixelValue; }
        }

        private void SetMaxPixelValue(int value)
        {
            this.m_maxPixelValue = value;
        }

        /// <summary>
        /// Gets a maximal PSNR value. Maximum in ones
        /// </summary>
        public int PsnrMax
        {
            get { return this.m_psnrMax; }
        }

        private void SetPsnrMax(int value)
        {
            this.m_psnrMax = value;
        }

        /// <summary>
        /// Gets a discretized maximal BPP value.
        /// </summary>
        public int DiscretizedBppMax
        {
            // The result is truncated toward zero. For example, BppScale 1000 with BppMax 0.4567
            // gives 456.
            get { return (int)(this.BppScale * this.BppMax); }
        }

        internal int GetSearchPasses()
        {
            // Search passes are kept in lambdaMax; the default set in the constructor is 3.
            return this.lambdaMax;
        }

        internal void SetSearchPasses(int value)
        {
            this.lambdaMax = value;
        }


        internal int GetRefinementSteps()
        {
            // Refinement steps are kept in encodeLevelMask; the default set in the constructor is
            // 12.
            return this.encodeLevelMask;
        }

        internal void SetRefinementSteps(int value)
        {
            this.encodeLevelMask = value;
        }

        /// <summary>
        /// Gets a value indicating whether fast mode is enabled.
        /// </summary>
        /// <returns>true if fast mode is enabled; otherwise, false.</returns>
        internal bool GetFastMode()
        {
            return this.extraSearchFlagEnabled;
        }

        internal void SetFastMode(bool value)
        {
            this.extraSearchFlagEnabled = value;
        }

        /// <summary>
        /// Creates RDO settings.
        /// </summary>
        /// <returns>Returns rate-distortion optimization settings.</returns>
        public static RdOptimizerSettings Create()
        {
            // Same as calling the constructor. Each call returns a new instance with the default
            // values.
            return new RdOptimizerSettings();
        }
    }
}
