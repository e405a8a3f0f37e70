using ZenviNor.FileFormats.Cgm.Enums;

namespace ZenviNor.FileFormats.Cgm.Commands
{
	/// <summary>
	/// Defines cap for edge (7.23)
	/// </summary>
	public partial class EdgeCap : CapCommand
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeCap"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="lineIndicator">The line indicator.</param>
		/// <param name="dashIndicator">The dash indicator.</param>
		public EdgeCap(CgmFile container, LineCapIndicator lineIndicator, DashCapIndicator dashIndicator)
            : this(container)
        {
            // Runs after the chained constructor, so both indicators given here replace whatever
            // it set.
            this.SetValues(lineIndicator, dashIndicator);
        }

        /// <summary>
        /// Writes command as ClearText it into specified byte array.
        /// </summary>
        /// <param name="writer">Clear Text writer</param>
        public override void WriteAsClearText(IClearTextWriter writer)
        {

            // Record is the keyword, then both indicators as enum integers joined by the list
            // separator, then the colon separator; keep line before dash.
            writer.WriteLine(
                Constants.EdgeCap +
                this.WriteInt((int)this.LineIndicator) +
                Constants.ListSeparator +
                this.WriteInt((int)this.DashIndicator) +
                Constants.ColonSeparator);

        }
    }
}
