namespace ZenviNor.FileFormats.Cgm.Commands
{
    using ZenviNor.FileFormats.Cgm.Enumerations;

    /// <summary>
    /// Represents a MAXIMUM COLOUR INDEX command.
    /// </summary>
    public partial class MaximumColourIndex : Command
    {
        #region Private Fields

        private int value;

        #endregion

        /// <summary>
        /// Constructs new command.
        /// </summary>
        public MaximumColourIndex(CgmFile container, int index) : this(container)
        {
            Value = index;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the index value.
        /// </summary>
        public int Value { get => this.value; set => this.value = value; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the command's content from the binary format.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public override void ReadFromBinary(IBinaryReader reader)
        {
            // The value uses the colour index encoding, not the plain index encoding used for
            // marker indices. WriteAsBinary uses the matching colour index writer, so the value
            // round-trips.
            Value = reader.ReadColorIndex();
        }

        /// <summary>
        /// Writes the command's content in the binary format.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public override void WriteAsBinary(IBinaryWriter writer)
        {
            writer.WriteColorIndex(Value);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Unlike the clear text output, this form has no " ;" terminator. It is for display
            // only, not for writing files.
            return string.Format("MAXIMUM COLOUR INDEX {0}", Value);
        }

        /// <summary>
        /// Writes the command's content in clear text.
        /// </summary>
        /// <param name="writer">The clear text writer.</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            writer.WriteLine(string.Format("MAXIMUM COLOUR INDEX {0} ;", Value));
        }

        #endregion
    }
}
