namespace Aspose.PSD.FileFormats.Psd.Layers.Gradient
{
    /// <summary>
    /// Describe PSD Gradient  
    /// </summary>
    public abstract class BaseGradient
    {
        private string gradientName;

        /// <summary>
        /// Gets Gradient Mode. E.g. Solid or Noise.
        /// </summary>
        public abstract GradientKind GradientMode { get; }

        /// <summary>
        /// Gets or sets name of Gradient.
        /// </summary>
        public string GradientName
        {
            get
            {
                return this.gradientName;
            }

            set
            {
                this.gradientName = value;
            }
        }

        /// <summary>
        /// Combines settings into one number for comparison. Equal settings give equal values, but
        /// equal values do not prove equal settings.
        /// </summary>
        internal abstract int GetSettingsHash();
    }
}
