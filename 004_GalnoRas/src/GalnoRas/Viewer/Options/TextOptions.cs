using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Text options
	/// </summary>
	[ComVisible(false)]
	public class TextOptions
	{
		#region Fields

		/// <summary>
		/// The setters accept any int, including zero and negatives, without checks.
		/// </summary>
		private int maxCharsPerRow;
		private int maxRowsPerPage;				
		
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TextOptions"/> class.
		/// </summary>
		public TextOptions()
		{			
			// The defaults cap a full page at 85 × 55 = 4675 characters.
			MaxCharsPerRow = 85;
			MaxRowsPerPage = 55;
		}		

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the maximum chars per row.
		/// </summary>
		/// <value>
		/// The maximum chars per row.
		/// </value>
		public int MaxCharsPerRow
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return maxCharsPerRow;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				maxCharsPerRow = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum rows per page.
		/// </summary>
		/// <value>
		/// The maximum rows per page.
		/// </value>
		public int MaxRowsPerPage
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return maxRowsPerPage;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				maxRowsPerPage = value;
			}
		}

		#endregion
	}
}
