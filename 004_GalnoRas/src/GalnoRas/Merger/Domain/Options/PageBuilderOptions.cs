namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents the page builder options
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PageBuilderOptions : IPageBuilderOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageBuilderOptions"/> class.
		/// </summary>
		public PageBuilderOptions()
		{
			// LoadDocumentInfo defaults to true, so callers must turn it off explicitly to skip
			// loading document info.
			this.LoadDocumentInfo = true;
		}

		private bool loadDocumentInfo;
		/// <summary>
		/// Whether to load document info or not
		/// </summary>
		public bool LoadDocumentInfo { get => loadDocumentInfo; set => loadDocumentInfo = value; }
	}
}
