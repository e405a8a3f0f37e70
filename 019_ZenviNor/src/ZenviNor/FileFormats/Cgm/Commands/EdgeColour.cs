using ZenviNor.FileFormats.Cgm.Classes;

namespace ZenviNor.FileFormats.Cgm.Commands
{
	/// <summary>
	/// Defines the edge colour (7.17)
	/// </summary>
	public partial class EdgeColour : ColourCommand
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeColour"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="color">The color of the edge.</param>
		public EdgeColour(CgmFile container, CgmColor color)
            : this(container)
        {
            // Runs after the chained constructor, so this colour replaces whatever it set.
            this.SetValue(color);
        }

        /// <summary>
        /// Writes command as ClearText it into specified byte array.
        /// </summary>
        /// <param name="writer">Clear Text writer</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            // Record is the keyword, the colour text from WriteColor, then the colon separator
            // closing the record.
            writer.WriteLine(
                Constants.EdgeColour +
                this.WriteColor(this.Color) +
                Constants.ColonSeparator);
        }
    }
}
