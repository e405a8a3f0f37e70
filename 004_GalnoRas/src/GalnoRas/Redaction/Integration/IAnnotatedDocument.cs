using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to change document annotations.
	/// </summary>
	[ComVisible(false)]
	public interface IAnnotatedDocument
	{
		/// <summary>
		/// Replaces annotation text(s) in the document with a specific replacement.
		/// </summary>
		/// <param name="regularExpression">The regular expression used to find text(s) for redaction in the whole document.</param>
		/// <param name="replacement">The replacement inserted into the place of the original text.</param>
		RedactionResult RedactAnnotation(Regex regularExpression, string replacement);

		/// <summary>
		/// Deletes annotations that are in specific area of the document.
		/// </summary>
		/// <param name="regularExpression">The regular expression to find text which annotations should be deleted.</param>
		RedactionResult DeleteAnnotations(Regex regularExpression);
	}
}
