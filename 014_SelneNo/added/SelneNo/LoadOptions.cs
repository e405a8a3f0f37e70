namespace SelneNo
{
    /// <summary>
    /// Options for loading an image.
    /// </summary>
    public class LoadOptions
    {
        private DataRecoveryMode dataRecoveryMode;
        private Color dataBackgroundColor;
        private bool useIccProfileConversion;
        private int bufferSizeHint;
        private bool disposeStream;

        public DataRecoveryMode DataRecoveryMode
        {
            get { return this.dataRecoveryMode; }
            set { this.dataRecoveryMode = value; }
        }

        /// <summary>
        /// Gets or sets the color that fills what damaged data does not give.
        /// </summary>
        public Color DataBackgroundColor
        {
            get { return this.dataBackgroundColor; }
            set { this.dataBackgroundColor = value; }
        }

        public bool UseIccProfileConversion
        {
            get { return this.useIccProfileConversion; }
            set { this.useIccProfileConversion = value; }
        }

        public int BufferSizeHint
        {
            get { return this.bufferSizeHint; }
            set { this.bufferSizeHint = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the stream loaded from is disposed with the image.
        /// </summary>
        public bool DisposeStream
        {
            get { return this.disposeStream; }
            set { this.disposeStream = value; }
        }
    }
}
