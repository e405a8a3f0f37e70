namespace ZenviNor.FileFormats.Cgm.Commands
{
	/// <summary>
	/// Defines index for line or edge bundle to define attributes for edges  (7.9)
	/// </summary>
	public partial class EdgeBundleIndex : GenericIndexCommand
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeBundleIndex"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="index">Index of the edge bundle.</param>
		public EdgeBundleIndex(CgmFile container, int index)
            : this(container)
        {
            // Runs after the container-only constructor, so this index replaces any value that
            // constructor set.
            this.Index = index;
        }
    }
}
