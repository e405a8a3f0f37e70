using System.Diagnostics;
using ZenviNor.FileFormats.Cgm.Commands;
namespace ZenviNor.FileFormats.Cgm.Classes
{
    /// <summary>
    /// Represents the text information.
    /// </summary>
    [DebuggerDisplay("{TextCommand.Text} - {ColorCommand.Color} - {HeightCommand.Height}")]
    public class TextInformation
    {
        private TextCommand textCommand;
        private TextColour colorCommand;
        private CharacterHeight heightCommand;

        /// <summary>
        /// Gets or sets the text command.
        /// </summary>
        public TextCommand TextCommand
        {
            get { return textCommand; }
            set => textCommand = value;
        }

        /// <summary>
        /// Gets or sets the color command.
        /// </summary>
        public TextColour ColorCommand
        {
            get { return colorCommand; }
            set => colorCommand = value;
        }

        /// <summary>
        /// Gets or sets the height command.
        /// </summary>
        public CharacterHeight HeightCommand
        {
            get { return heightCommand; }
            set => heightCommand = value;
        }
    }
}
