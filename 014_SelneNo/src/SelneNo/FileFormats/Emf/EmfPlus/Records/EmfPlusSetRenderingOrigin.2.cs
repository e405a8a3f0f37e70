namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that sets the rendering origin for use with dithering.
    /// </summary>
    public sealed class EmfPlusSetRenderingOrigin : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// Signed 32-bit values, wider than the short origin fields of the terminal-server graphics
        /// record.
        /// </summary>
        private int x;

        private int y;

        /// <summary>
        /// The origin starts at (0, 0) until it is set.
        /// </summary>
        public EmfPlusSetRenderingOrigin(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets value of the x coordinate of the new rendering origin.
        /// </summary>
        public int X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the y coordinate of the new rendering origin.
        /// </summary>
        public int Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }
    }
}
