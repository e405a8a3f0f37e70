namespace GalnoRas.Signature.Options
{
	using GalnoRas.Signature.Domain;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Image signature search options
	/// </summary>
	[ComVisible(false)]
	public class ImageSearchOptions : SearchOptions
	{
		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether image sould be read from document.
		/// </summary>
		public bool ReturnContent { get; set; }
		/// <summary>
		/// Gets or sets a minimum content size.
		/// </summary>
		public long MinContentSize { get; set; }
		/// <summary>
		/// Gets or sets a maximum content size.
		/// </summary>
		public long MaxContentSize { get; set; }
		/// <summary>
		/// Gets or sets an image signature file type
		/// </summary>
		public FileType ReturnContentType { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageSearchOptions"/> class.
		/// </summary>
		public ImageSearchOptions() : base(SignatureType.Image)
		{
			// Pages are numbered from 1. ReturnContent is off, so no image content is read unless
			// enabled. MinContentSize and MaxContentSize stay 0.
			PageNumber = 1;
			ReturnContent = false;
			ReturnContentType = null;
		}

		#endregion
	}
}
