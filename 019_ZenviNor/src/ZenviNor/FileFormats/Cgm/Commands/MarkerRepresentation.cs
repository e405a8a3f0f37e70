using ZenviNor.FileFormats.Cgm.Classes;

namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Represents a MARKER REPRESENTATION command.
    /// </summary>
    public partial class MarkerRepresentation : Command
    {
        #region Private Fields

        private int index;
        private int type;
        private double size;
        private CgmColor color;

        #endregion
        /// <summary>
        /// Constructs new command.
        /// </summary>
        public MarkerRepresentation(CgmFile container, int index, int type, double size, CgmColor color) : this(container)
        {
            this.Index = index;
            this.Type = type;
            this.Size = size;
            this.Color = color;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the marker index.
        /// </summary>
        public int Index { get => index; set => index = value; }
        /// <summary>
        /// Gets or sets the marker type.
        /// </summary>
        public int Type { get => type; set => type = value; }
        /// <summary>
        /// Gets or sets the marker size.
        /// </summary>
        public double Size { get => size; set => size = value; }
        /// <summary>
        /// Gets or sets the marker color.
        /// </summary>
        public CgmColor Color { get => color; set => color = value; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the command's content from the binary format.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public override void ReadFromBinary(IBinaryReader reader)
        {
            // The fields are read in the fixed order index, type, size, colour. WriteAsBinary
            // writes them in the same order, so changing one method means changing the other.
            Index = reader.ReadIndex();
            Type = reader.ReadIndex();
            // The size encoding depends on the container's marker size specification mode, so that
            // mode must already be set when this command is read. The write below uses the same
            // mode, so the two stay in step.
            Size = reader.ReadSizeSpecification(_container.MarkerSizeSpecificationMode);
            Color = reader.ReadColor();
        }

        /// <summary>
        /// Writes the command's content in the binary format.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public override void WriteAsBinary(IBinaryWriter writer)
        {
            writer.WriteIndex(this.Index);
            writer.WriteIndex(this.Type);
            writer.WriteSizeSpecification(this.Size, this._container.MarkerSizeSpecificationMode);
            writer.WriteColor(this.Color, -1);
        }

        /// <summary>
        /// Writes the command's content in clear text.
        /// </summary>
        /// <param name="writer">The clear text writer.</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            // Fields are separated by " ," and the line ends with " ;" as the command terminator.
            writer.WriteLine(
                "MARKER REPRESENTATION "
                + this.WriteIndex(this.Index)
                + " ,"
                + this.WriteIndex(this.Type)
                + " ,"
                + this.WriteVDC(this.Size)
                + " ,"
                + this.WriteColor(this.Color)
                + " ;");
        }

        #endregion
    }
}
