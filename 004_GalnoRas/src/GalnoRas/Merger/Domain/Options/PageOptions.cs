namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents base class for document page options
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class PageOptions : IPageOptions
	{
		#region Members

		internal IPager pager;
		#endregion

		#region Properties

		/// <summary>
		/// Returns collection of page number
		/// </summary>
		public int[] Pages
		{
			get
			{
				// pager is null only if a null IPager was passed in or the internal field was
				// cleared. In that case an empty array is returned instead of null, and a new one
				// is made on each call.
				if (this.pager != null)
				{
					return this.pager.Pages;
				}

				return new int[0];
			}
		}
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PageOptions"/> class.
		/// </summary>
		protected PageOptions()
		{
			this.pager = new PageSelection();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageOptions"/> class.
		/// </summary>
		/// <param name="pager">Instance of IPager</param>
		protected PageOptions(IPager pager)
		{
			this.pager = pager;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageOptions"/> class.
		/// </summary>
		/// <param name="pageNumbers">Collection of document page numbers.</param>
		protected PageOptions(int[] pageNumbers)
		{
			this.pager = new PageSelection(pageNumbers);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageOptions"/> class.
		/// </summary>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		/// <param name="mode">Define range creation mode</param>
		protected PageOptions(int startNumber, int endNumber, RangeMode mode)
		{
			// Start, end and mode are passed straight to RangePager with no checks here.
			this.pager = new RangePager(startNumber, endNumber, mode);
		}
		#endregion
	}
}
