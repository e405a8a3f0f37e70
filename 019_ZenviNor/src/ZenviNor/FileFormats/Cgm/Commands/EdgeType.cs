using ZenviNor.FileFormats.Cgm.Enums;

namespace ZenviNor.FileFormats.Cgm.Commands
{
	/// <summary>
	/// Defines the type of edge  (7.21)
	/// </summary>
	public partial class EdgeType : DashTypeCommand
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeType"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="type">The type.</param>
		public EdgeType(CgmFile container, DashType type)
            : this(container)
        {
            // Runs after the chained constructor, so this dash type replaces whatever it set.
            this.SetValue(type);
        }

        /// <summary>
        /// Writes command as ClearText it into specified byte array.
        /// </summary>
        /// <param name="writer">Clear Text writer</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {
            // Dash type text comes from WriteDashType, not a plain integer cast, then the colon
            // separator.
            writer.WriteLine(
                Constants.EdgeType +
                this.WriteDashType() +
                Constants.ColonSeparator);
        }
    }
}
