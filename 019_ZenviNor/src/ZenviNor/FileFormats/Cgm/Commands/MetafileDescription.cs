namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Represents a METAFILE DESCRIPTION command.
    /// </summary>
    public partial class MetafileDescription : Command
    {
        #region Private Fields

        private string description;

        #endregion

        /// <summary>
        /// Constructs new command.
        /// </summary>
        public MetafileDescription(CgmFile container, string description) : this(container)
        {
            this.SetDescription(description);
        }

        #region Public Properties

        /// <summary>
        /// Gets the text describing the picture.
        /// </summary>
        public string Description => this.description;

        #endregion

        /// <summary>
        /// This is the only place the field is assigned. The public property has no setter, so the
        /// text changes only through the constructor or a binary read.
        /// </summary>
        private void SetDescription(string value)
        {
            this.description = value;
        }

        #region Public Methods

        /// <summary>
        /// Reads the command's content from the binary format.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public override void ReadFromBinary(IBinaryReader reader)
        {
            // The command's full argument length is passed as the limit, so the description fills
            // the whole command body.
            this.SetDescription(reader.ReadFixedStringWithFallback(reader.Arguments.Length));
        }

        /// <summary>
        /// Writes the command's content in the binary format.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public override void WriteAsBinary(IBinaryWriter writer)
        {
            writer.WriteFixedString(this.Description);
        }

        /// <summary>
        /// Writes the command's content in clear text.
        /// </summary>
        /// <param name="writer">The clear text writer.</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            writer.WriteLine("METAFILE DESCRIPTION " + this.WriteString(this.Description) + " ;");
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The description is appended raw here, while clear text output passes it through
            // WriteString and adds the " ;" terminator.
            return "METAFILE DESCRIPTION " + this.Description;
        }

        #endregion
    }
}
