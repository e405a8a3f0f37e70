namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents class holds options for join pages of document
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PageJoinOptions : PageOptions, IPageJoinOptions
	{
		#region Members

		/// <summary>
		/// Every constructor sets Type, and those without a FileType argument use FileType.Unknown.
		/// </summary>
		private FileType fileType;
		public FileType Type => fileType;
		private void SetType(FileType value) => fileType = value;
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		public PageJoinOptions()
		{
			// The parameterless base constructor gives an empty PageSelection rather than a null
			// pager.
			this.SetType(FileType.Unknown);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="pageNumbers">Collection of document page numbers.</param>
		public PageJoinOptions(int[] pageNumbers) : base(pageNumbers)
		{
			this.SetType(FileType.Unknown);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		public PageJoinOptions(int startNumber, int endNumber) : base(startNumber, endNumber, RangeMode.AllPages)
		{
			// With no explicit mode the range defaults to RangeMode.AllPages, matching the
			// three-argument form given AllPages.
			this.SetType(FileType.Unknown);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		/// <param name="mode">Define range creation mode</param>
		public PageJoinOptions(int startNumber, int endNumber, RangeMode mode) : base(startNumber, endNumber, mode)
		{
			this.SetType(FileType.Unknown);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of file</param>
		public PageJoinOptions(FileType fileType) : this()
		{
			// The chained constructor first sets FileType.Unknown and builds the pager. This line
			// then replaces Unknown with the given type.
			this.SetType(fileType);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of file</param>
		/// <param name="pageNumbers">Collection of document page numbers.</param>
		public PageJoinOptions(FileType fileType, int[] pageNumbers) : this(pageNumbers)
		{
			this.SetType(fileType);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of file</param>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		public PageJoinOptions(FileType fileType, int startNumber, int endNumber) : this(startNumber, endNumber, RangeMode.AllPages)
		{
			// This chains to the range constructor with AllPages, so the pager matches
			// PageJoinOptions(startNumber, endNumber) and only Type differs.
			this.SetType(fileType);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageJoinOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of file</param>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		/// <param name="mode">Define range creation mode</param>
		public PageJoinOptions(FileType fileType, int startNumber, int endNumber, RangeMode mode) : this(startNumber, endNumber, mode)
		{
			this.SetType(fileType);
		}
		#endregion
	}
}
