using System;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// PNG view options
	/// </summary>
	[ComVisible(false)]
	public partial class PngViewOptions : ViewOptions, IMaxSizeOptions
	{
		#region Fields

		private bool extractText;
		/// <summary>
		/// Width, Height, MaxWidth and MaxHeight start at 0, and their setters accept any int,
		/// including negatives.
		/// </summary>
		private int width;
		private int height;
		private int maxWidth;
		private int maxHeight;
		/// <summary>
		/// Every constructor assigns this exactly once, and each one rejects null first, so it is
		/// never null after construction.
		/// </summary>
		private readonly IPageStreamFactory pageStreamFactory;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PngViewOptions"/> class.
		/// </summary>
		/// <param name="createPageStream">Method to create page stream for saving.</param>
		/// <exception cref="ArgumentNullException">createPageStream</exception>
		public PngViewOptions(CreatePageStream createPageStream)
		{
			if (createPageStream == null)
			{
				throw new ArgumentNullException("createPageStream");
			}

			// The release delegate is built once, bound to the shared PageStreamHolder.Instance,
			// and kept in a static field. Later instances built this way reuse that same delegate
			// instead of creating a new one.
			ReleasePageStream releasePageStream = PageStreamHolder.SharedReleasePageStream;
			if (releasePageStream == null)
			{
				releasePageStream = new ReleasePageStream(PageStreamHolder.Instance.ReleaseStream);
				PageStreamHolder.SharedReleasePageStream = releasePageStream;
			}
			
			// The caller's create method is paired with the shared release method. Callers of this
			// overload cannot supply their own release logic.
			this.pageStreamFactory = new DelegatePageStreamFactory(createPageStream, releasePageStream);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PngViewOptions"/> class.
		/// </summary>
		/// <param name="createPageStream">Method to create page stream for saving.</param>
		/// <param name="releasePageStream">Method to release page stream.</param>
		/// <exception cref="ArgumentNullException">
		/// createPageStream
		/// or
		/// releasePageStream
		/// </exception>
		public PngViewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
		{
			// Both delegates are checked before anything is built, so a failing call leaves no
			// partially built factory.
			if (createPageStream == null)
			{
				throw new ArgumentNullException("createPageStream");
			}

			if (releasePageStream == null)
			{
				throw new ArgumentNullException("releasePageStream");
			}

			this.pageStreamFactory = new DelegatePageStreamFactory(createPageStream, releasePageStream);
		}

		/// <summary>		
		/// Initializes a new instance of the <see cref="PngViewOptions"/> class.
		/// </summary>
		/// <param name="pageStreamFactory">The page stream factory.</param>
		/// <exception cref="ArgumentNullException">pageStreamFactory</exception>
		public PngViewOptions(IPageStreamFactory pageStreamFactory)
		{
			if (pageStreamFactory == null)
			{
				throw new ArgumentNullException("pageStreamFactory");
			}

			this.pageStreamFactory = pageStreamFactory;
		}

		/// <summary>		
		/// Initializes a new instance of the <see cref="PngViewOptions"/> class.
		/// </summary>
		/// <param name="filePathFormat">The output file path format. Must contain two placeholders: {0} - for file name without extension, and {1} - for page number.</param>		
		/// <exception cref="ArgumentNullException">filePathFormat</exception>
		public PngViewOptions(string filePathFormat)
		{
			// An empty string is rejected as well as null, and both cases are reported as
			// ArgumentNullException.
			if (string.IsNullOrEmpty(filePathFormat))
			{
				throw new ArgumentNullException("filePathFormat", ErrorMessages.NullOrEmptyStringExpected());
			}

			// The format string is passed through unchecked here, so the two placeholders it must
			// contain are not verified at this point.
			this.pageStreamFactory = new PageStreamFactory(filePathFormat);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether to extract text.
		/// </summary>		
		/// <value>
		/// <c>true</c> to extract text; otherwise, <c>false</c>.
		/// </value>
		public bool ExtractText
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return extractText;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				extractText = value;
			}
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		public int Width
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return width;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		public int Height
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return height;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of maximum.
		/// </summary>
		/// <value>
		/// The width of maximum.
		/// </value>
		public int MaxWidth
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return maxWidth;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				maxWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of maximum.
		/// </summary>
		/// <value>
		/// The height of maximum.
		/// </value>
		public int MaxHeight
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return maxHeight;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				maxHeight = value;
			}
		}		

		#endregion

		/// <summary>
		/// Returns the same factory instance fixed at construction; it is never replaced
		/// afterwards.
		/// </summary>
		internal IPageStreamFactory GetPageStreamFactory()
		{
			return pageStreamFactory;
		}

		[Serializable]
		private sealed partial class PageStreamHolder
		{
			/// <summary>
			/// This static field is shared by every PngViewOptions instance in the application
			/// domain, not by a single instance.
			/// </summary>
			public static ReleasePageStream SharedReleasePageStream;
			public static readonly PageStreamHolder Instance = new PageStreamHolder();
		}
	}
}
