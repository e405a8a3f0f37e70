using ZenviNor.FileFormats.Cgm.Enums;

namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Defines how lines are joined together
    /// </summary>
	public partial class EdgeJoin : JoinCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeJoin"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="type">The type.</param>
        public EdgeJoin(CgmFile container, JoinIndicator type)
            : this(container)
        {
            // Runs after the chained constructor, so this join type replaces whatever it set.
            this.SetValue(type);
        }

        /// <summary>
        /// Writes command as ClearText it into specified byte array.
        /// </summary>
        /// <param name="writer">Clear Text writer</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            // The join type is written as its enum's integer value, so renumbering JoinIndicator
            // changes the clear-text output.
            writer.WriteLine(
                Constants.EdgeJoin +
                this.WriteInt((int)this.Type) +
                Constants.ColonSeparator);
        }
    }
}
