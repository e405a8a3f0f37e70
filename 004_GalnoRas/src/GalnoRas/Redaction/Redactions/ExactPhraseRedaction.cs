using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Redaction of an exact phrase in a <see cref="GalnoRas.Redaction.Redactor">document</see>.
	/// </summary>
	[ComVisible(false)]
	public class ExactPhraseRedaction : TextRedaction
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ExactPhraseRedaction"/> class with defined parameters for searching and redacting an exact phrase in a document.
		/// </summary>
		/// <param name="searchPhrase">Exact phrase it search for</param>
		/// <param name="isCaseSensitive">Indicates if <paramref name="searchPhrase"/> is case sensitive</param>
		/// <param name="options">Options for the replacement</param>
		public ExactPhraseRedaction(string searchPhrase, bool isCaseSensitive, ReplacementOptions options)
			: base(options)
		{
			SearchPhrase = searchPhrase;
			IsCaseSensitive = isCaseSensitive;
		}

		/// <summary>
		/// Gets the exact phrase the redaction searches for
		/// </summary>
		public string SearchPhrase { get; }

		/// <summary>
		/// Indicates if <see cref="SearchPhrase"/> is case sensitive
		/// </summary>
		public bool IsCaseSensitive { get; }

		/// <summary>
		/// Indicates whether the text to be redacted should be treated as right to left.
		/// </summary>
		/// <remarks>
		/// I.e. whether <see cref="SearchPhrase"/> should be reversed.
		/// </remarks>
		public bool IsRightToLeft { get; set; }

		/// <summary>
		/// Gets a description of the redaction
		/// </summary>
		public override string Description { get
			{
                // The suffix is added only for case-sensitive searches; case-insensitive ones get
                // nothing.
                string caseSensitivityInfo = IsCaseSensitive ? ", case-sensitive" : String.Empty;
                return String.Format("{0} (searching for \"{1}\"{2})", base.Description, SearchPhrase, caseSensitivityInfo);
            }
        }

		/// <summary>
		/// Applies redaction to an <see cref="GalnoRas.Redaction.Redactor"/>
		/// </summary>
		/// <param name="formatInstance">Document instance</param>
		/// <returns>Log entry for this redaction</returns>
		public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
		{
			// With IsRightToLeft set, the phrase is reversed before it becomes the pattern, so
			// "abc" is searched as "cba". Multiline is always on; case sensitivity only decides
			// whether IgnoreCase is added.
			var regex = new Regex(Regex.Escape(IsRightToLeft ? ReverseText(SearchPhrase) : SearchPhrase), IsCaseSensitive ? RegexOptions.Multiline : RegexOptions.IgnoreCase | RegexOptions.Multiline);

			RedactorLogEntry result = ProcessAsTextual(formatInstance, regex);

			// The OCR image pass runs only when a connector is set. It reuses the same pattern and
			// takes the text-pass entry, and what it returns becomes the result.
			if (OcrConnector != null)
				result = ImageRedactionHelper.RedactImages(formatInstance, this, regex, result);

			return result;
		}

		/// <summary>
		/// Reverses UTF-16 code units one by one, so a surrogate pair or a base character with its
		/// combining mark also comes out in reversed order.
		/// </summary>
		internal static string ReverseText(string inverted) => new string(inverted.ToCharArray().Reverse().ToArray());
	}
}
