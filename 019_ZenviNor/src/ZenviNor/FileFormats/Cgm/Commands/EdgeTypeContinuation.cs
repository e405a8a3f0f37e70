namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Defines EDGETYPE CONTINUATION, it is used when continuing pattern of dot, dash, and space intensities of the selected edge type
    /// </summary>
    public partial class EdgeTypeContinuation : Command
    {
        /// <summary>
        /// Gets or sets  the line type continuation mode, Set whether pattern   starts at first intensity or as current (7.22)
        /// </summary>
        /// <value>
        ///	   1:  Start at the first line type element in the line type pattern. This mode is invoked when an edge does not continue from a previous edge.
        ///	   2:  Start at the current line type element in the pattern.  This mode is invoked when the edge does continue from a previous edge.
        /// </value>
        public int Mode { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeTypeContinuation"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="mode">The mode.</param>
		public EdgeTypeContinuation(CgmFile container, int mode)
            : this(container)
        {
            // Stored as given; nothing here limits the mode to the values 1 or 2 described on the
            // property.
            this.Mode = mode;
        }

        /// <summary>
        /// Reads command from specified byte array.
        /// </summary>
        /// <param name="reader">Binary reader</param>
        public override void ReadFromBinary(IBinaryReader reader)
        {
            // Reads the mode with the index encoding, the same one WriteAsBinary uses; change both
            // sides together.
            this.Mode = reader.ReadIndex();
        }

        /// <summary>
        /// Writes command as Binary into specified byte array.
        /// </summary>
        /// <param name="writer">Binary writer</param>
		public override void WriteAsBinary(IBinaryWriter writer)
        {
            // Must mirror ReadFromBinary's index encoding, or a written mode reads back wrongly.
            writer.WriteIndex(this.Mode);
        }

        /// <summary>
        /// Writes command as ClearText it into specified byte array.
        /// </summary>
        /// <param name="writer">Clear Text writer</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            // Clear text also formats the mode as an index, between the keyword and the colon
            // separator.
            writer.WriteLine(
                Constants.EdgeTypeContinuation +
                this.WriteIndex(this.Mode) +
                Constants.ColonSeparator);
        }
    }
}
