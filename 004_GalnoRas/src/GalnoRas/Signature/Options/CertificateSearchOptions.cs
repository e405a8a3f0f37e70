using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	///     Represents certificate text signature options.
	/// </summary>
	[ComVisible(false)]
	public class CertificateSearchOptions : SearchOptions
	{
		private string text;

		private TextMatchType matchType;

		/// <summary>
		///     Default contructor. Initializes a new instance of the Options.CertificateSearchOptions class.
		/// </summary>
		public CertificateSearchOptions() : base(SignatureType.Metadata)
		{
			this.PageNumber = 1;
			this.Text = string.Empty;
			this.MatchType = TextMatchType.Exact;
		}

		/// <summary>
		///     Initializes a new instance of the Options.CertificateSearchOptions class with the certificate name to search.
		/// </summary>
		/// <param name="text">Certificate name to search</param>
		public CertificateSearchOptions(string text) : this()
		{
			// The text is stored as given, so null is kept.
			this.Text = text;
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		/// <summary>
		///     Gets or sets text match type.
		/// </summary>
		/// <value>Text match type.</value>
		public TextMatchType MatchType
		{
			get { return this.matchType; }
			set { this.matchType = value; }
		}
	}
}
