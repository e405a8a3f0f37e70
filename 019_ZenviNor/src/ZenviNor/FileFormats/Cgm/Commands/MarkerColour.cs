using ZenviNor.FileFormats.Cgm.Classes;

namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Represents a MARKER COLOUR command.
    /// </summary>
    public partial class MarkerColour : ColourCommand
    {        
        /// <summary>
        /// Constructs new command.
        /// </summary>
        public MarkerColour(CgmFile container, CgmColor color) : this(container)
        {
            // The container constructor runs first, so the command is tied to its file before the
            // colour is stored.
            this.SetValue(color);
        }

        /// <summary>
        /// Writes the command's content in clear text.
        /// </summary>
        /// <param name="writer">The clear text writer.</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            writer.WriteLine("MARKER COLOUR " + this.WriteColor(this.Color) + " ;");
        }        
    }
}
