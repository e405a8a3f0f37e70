using GalnoRas.Signature.Options;
using GalnoRas.Signature.Domain;
using System;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	/// Represents search text signatures options.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TextSearchOptions: SearchOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextSearchOptions"/> class.
		/// </summary>
		public TextSearchOptions() : base(SignatureType.Text)
		{
			// Defaults are the first page, empty text and exact matching. The text constructor
			// chains here first.
			PageNumber = 1;
			Text = String.Empty;
			MatchType = TextMatchType.Exact;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TextSearchOptions"/> class.
		/// </summary>
		/// <param name="text">The search text.</param>
		public TextSearchOptions(string text)
			: this()
		{
			// Stored as given, including null.
			Text = text;
		}

		/// <summary>
		/// Gets or sets the search text.
		/// </summary>
		/// <value>The search text.</value>
		public String Text { get; set; }

		/// <summary>
		/// Gets or sets the search text type.
		/// </summary>
		/// <value>The search text type.</value>
		public TextMatchType MatchType { get; set; }

		/// <summary>
		/// Gets or sets the SignatureImplementation type.
		/// its used for different behavior between our implementation and third party
		/// </summary>
		/// <value>The search text type.</value>
		public TextSignatureImplementation? SignatureImplementation { get; set; } = null;

		/// <summary>
		/// This function checks the SignatureImplementation value
		/// </summary>
		/// <param name="expectedSignatureImplementationType">The expected SignatureImplementation type</param>
		/// <returns>bool</returns>
		internal bool MatchesSignatureImplementation(TextSignatureImplementation expectedSignatureImplementationType)
		{
			// An unset SignatureImplementation means no filter and matches every expected type.
			// Otherwise the result is true only when the set value equals the expected one.
			var result = true;
			if (!SignatureImplementation.HasValue)
				return result;

			if (expectedSignatureImplementationType == TextSignatureImplementation.Native)
				result = SignatureImplementation.Value == TextSignatureImplementation.Native;
			else
				result = SignatureImplementation.Value == expectedSignatureImplementationType;

			return result;
		}
	}
}
