namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents class holds options for document pages orientation
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OrientationOptions : PageOptions, IOrientationOptions
	{
		#region Members

		/// <summary>
		/// Mode is fixed at construction. It is set after the base constructor has built the page
		/// selection and is never changed later.
		/// </summary>
		private OrientationMode mode;
		public OrientationMode Mode => mode;
		private void SetMode(OrientationMode value) => mode = value;
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="OrientationOptions"/> class.
		/// </summary>
		/// <param name="orientationMode">Documents pages orientation.</param>
		public OrientationOptions(OrientationMode orientationMode)
		{
			// With no page numbers or range, the pager is the empty PageSelection built by the
			// parameterless PageOptions constructor.
			this.SetMode(orientationMode);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrientationOptions"/> class.
		/// </summary>
		/// <param name="orientationMode">Documents pages orientation.</param>
		/// <param name="pageNumbers">Collection of document page numbers.</param>
		public OrientationOptions(OrientationMode orientationMode, int[] pageNumbers) : base(pageNumbers)
		{
			this.SetMode(orientationMode);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrientationOptions"/> class.
		/// </summary>
		/// <param name="orientationMode">Documents pages orientation.</param>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		public OrientationOptions(OrientationMode orientationMode, int startNumber, int endNumber) : base(startNumber, endNumber, RangeMode.AllPages)
		{
			// With no explicit mode the range uses RangeMode.AllPages, so this matches the
			// four-argument form given AllPages.
			this.SetMode(orientationMode);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrientationOptions"/> class.
		/// </summary>
		/// <param name="orientationMode">Documents pages orientation.</param>
		/// <param name="startNumber">First page number.</param>
		/// <param name="endNumber">Last page number.</param>
		/// <param name="mode">Define range creation mode</param>
		public OrientationOptions(OrientationMode orientationMode, int startNumber, int endNumber, RangeMode mode) : base(startNumber, endNumber, mode)
		{
			this.SetMode(orientationMode);
		}
		#endregion
	}
}
