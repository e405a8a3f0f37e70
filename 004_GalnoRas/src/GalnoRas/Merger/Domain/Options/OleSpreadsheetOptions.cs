using System;

namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents class holds document options for import OLE spreadsheet document
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OleSpreadsheetOptions : ImportDocumentOptions, IOleSpreadsheetOptions
	{
		#region Members

		/// <summary>
		/// Row and column indices, like width and height, default to zero and are stored without
		/// range checks, so negatives are accepted.
		/// </summary>
		private int row;
		public int RowIndex { get => row; set => row = value; }

		private int column;
		public int ColumnIndex { get => column; set => column = value; }

		private int width;
		public int Width { get => width; set => width = value; }

		private int height;
		public int Height { get => height; set => height = value; }

		/// <summary>
		/// The array is stored and returned as the same reference, so later changes to the caller's
		/// array show through ImageData.
		/// </summary>
		private byte[] imageData;
		public byte[] ImageData => imageData;
		private void SetImageData(byte[] value) => imageData = value;

		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="OleSpreadsheetOptions"/> class.
		/// Import options are designed to collect import parameters for specific document.
		/// </summary>
		/// <param name="objectData">Object data in OleSpreadsheet document</param>
		/// <param name="imageData">Image data of delegate OleSpreadsheet object</param>
		/// <param name="extension">Set the extension of OleSpreadsheet file</param>
		/// <param name="pageNumber">Select the page of OleSpreadsheet document to import</param>
		/// <exception cref="ArgumentNullException">Argument can not be null</exception>
		public OleSpreadsheetOptions(byte[] objectData, byte[] imageData, string extension, int pageNumber) : base(objectData, extension, pageNumber)
		{
			// This runs only after the base constructor has finished, so any exception from it
			// comes before the imageData check.
			this.Init(imageData);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OleSpreadsheetOptions"/> class.
		/// Import options are designed to collect import parameters for specific document.
		/// </summary>
		/// <param name="filePath">The path of a file containing object data</param>
		/// <param name="imageData">Image data of delegate OleSpreadsheet object</param>
		/// <param name="pageNumber">Select the page of OleSpreadsheet document to import</param>
		/// <exception cref="ArgumentNullException">Argument can not be null</exception>
		public OleSpreadsheetOptions(string filePath, byte[] imageData, int pageNumber) : base(filePath, pageNumber)
		{
			this.Init(imageData);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OleSpreadsheetOptions"/> class.
		/// Import options are designed to collect import parameters for specific document.
		/// </summary>
		/// <param name="filePath">The path of a file containing object data</param>
		/// <param name="pageNumber">Select the page of OleSpreadsheet document to import</param>
		/// <exception cref="ArgumentNullException">Argument can not be null</exception>
		public OleSpreadsheetOptions(string filePath, int pageNumber) : base(filePath, pageNumber)
		{
			// The preview image is taken from the same file by the inherited GetImageData. A null
			// result makes Init throw ArgumentNullException for imageData.
			byte[] image = GetImageData(filePath);
			this.Init(image);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only null is rejected, and an empty array is stored as given.
		/// </summary>
		private void Init(byte[] imageData)
		{
			if (imageData == null)
			{
				throw new ArgumentNullException("imageData");
			}

			this.SetImageData(imageData);
		}

        #endregion
    }
}
