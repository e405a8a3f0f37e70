namespace GalnoRas.Parser
{
	/// <summary>
	/// This class contains information about types of text can be extracted from document.
	/// </summary>
	public sealed class DocumentInfo
	{
		/// <summary>
		/// These are set only by the constructor, through private setters, so an instance never
		/// changes after construction.
		/// </summary>
		private bool hasText, hasFormattedText, hasMetadata, isContainer;
		/// <summary>
		/// <para>Constructs new instance of document info class with defined in parametres values.</para>
		/// </summary>
		/// <param name="hasText">True if it is possible to extract document text without its formatting.</param>
		/// <param name="hasFormattedText">True if it is possible to extract document text with its formatting.</param>
		/// <param name="hasMetadata">True if it is possible to extract metadata.</param>
		/// <param name="isContainer">True if it is container file.</param>
		public DocumentInfo(bool hasText, bool hasFormattedText, bool hasMetadata, bool isContainer)
		{
			// The four flags are independent. The constructor applies no rule linking them, so,
			// for example, formatted text may be reported without plain text.
			HasText = hasText;
			HasFormattedText = hasFormattedText;
			HasMetadata = hasMetadata;
			IsContainer = isContainer;
		}
		/// <summary>
		/// <para>True if it is possible to extract document text without its formatting, without layout and/or format. Readonly field.</para>
		/// </summary>
		public bool HasText { get { return this.hasText; } private set { this.hasText = value; } }
		/// <summary>
		/// <para>True if it is possible to extract document text with its formatting, with layout and/or format. Readonly field.</para>
		/// </summary>
		public bool HasFormattedText { get { return this.hasFormattedText; } private set { this.hasFormattedText = value; } }
		/// <summary>
		/// <para>True if it is possible to extract document metadata. Readonly field.</para>
		/// </summary>
		public bool HasMetadata { get { return this.hasMetadata; } private set { this.hasMetadata = value; } }
		/// <summary>
		/// <para>True if it is container document. Readonly field.</para>
		/// </summary>
		public bool IsContainer { get { return this.isContainer; } private set { this.isContainer = value; } }
	}
}
