namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents class holds document options for move document page
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MoveOptions : IMoveOptions
	{
		#region Members

		private int pageNumberToMove;
		public int PageNumberToMove => pageNumberToMove;
		private void SetPageNumberToMove(int value) => pageNumberToMove = value;

		private int newPageNumber;
		public int NewPageNumber => newPageNumber;
		private void SetNewPageNumber(int value) => newPageNumber = value;
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MoveOptions"/> class.
		/// </summary>
		/// <param name="pageNumberToMove">The page number to move.</param>
		/// <param name="newPageNumber">New location for page.</param>
		public MoveOptions(int pageNumberToMove, int newPageNumber)
		{
			// Neither number is range-checked, so zero, negative or out-of-range page numbers are
			// kept as given. The two setters are independent, so their order does not matter.
			this.SetNewPageNumber(newPageNumber);
			this.SetPageNumberToMove(pageNumberToMove);
		}
		#endregion
	}
}
