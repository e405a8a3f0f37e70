using System;
using System.Runtime.InteropServices;

using GalnoRas.Redaction;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Description of an element to be redacted.
	/// </summary>
	[ComVisible(false)]
	public partial class RedactionDescription
	{
		/// <summary>
		/// Creates a redaction description using data for a simple text replacement.
		/// </summary>
		/// <param name="redactionType">The type of redaction.</param>
		/// <param name="actionType">The type of redaction action to perform.</param>
		/// <param name="originalText">The original text to be redacted.</param>
		/// <param name="replacement">Data for the replacement.</param>
		public RedactionDescription(RedactionType redactionType, RedactionActionType actionType, string originalText, TextReplacement replacement)
		{
			// This constructor sets neither Details nor ImageAreaReplacement, so text descriptions
			// leave them null.
			RedactionType = redactionType;
			ActionType = actionType;
			OriginalText = originalText;
			Replacement = replacement;
		}

		/// <summary>
		/// Creates a redaction description that uses data for image area redaction.
		/// </summary>
		/// <param name="redactionType">The type of redaction.</param>
		/// <param name="actionType">The type of redaction action to perform.</param>
		/// <param name="imageAreaReplacement">Data for the image area redaction.</param>
		/// <param name="imageDetails">Human-readable description of the image that is to be redacted.</param>
		public RedactionDescription(RedactionType redactionType, RedactionActionType actionType, RegionReplacementOptions imageAreaReplacement, string imageDetails)
			: this(redactionType, actionType, String.Empty)
		{
			Details = imageDetails;
			// The size here is the clipped area that will be filled, not the size that was
			// requested.
			ImageAreaReplacement = imageAreaReplacement;
		}

		/// <summary>
		/// Gets the type of a redaction.
		/// </summary>
		public RedactionType RedactionType { get; private set; }

		/// <summary>
		/// Gets the requested type of redaction action.
		/// </summary>
		public RedactionActionType ActionType { get; private set; }

		/// <summary>
		/// Gets the original text being redacted.
		/// </summary>
		public string OriginalText { get; private set; }

		/// <summary>
		/// Gets the data for the text replacement.
		/// </summary>
		/// <seealso cref="TextReplacement"/>
		public TextReplacement Replacement { get; private set; }

		/// <summary>
		/// Gets data for the image area redaction.
		/// </summary>
		/// <seealso cref="RegionReplacementOptions"/>
		public RegionReplacementOptions ImageAreaReplacement { get; private set; }

		/// <summary>
		/// Gets or sets human-readable description of an image that is being redacted.
		/// </summary>
		public string Details { get; set; }
	}
}
