using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using GalnoRas.Redaction.Redactions;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to work with text content in documents.
	/// </summary>
	[ComVisible(false)]
	public interface ITextualFormatInstance
	{
		/// <summary>
		/// Replaces text in the whole document by regular expression to the replacement text and options.
		/// </summary>
		/// <param name="regularExpression">The regular expression used to find text(s) for redaction in the whole document.</param>
		/// <param name="options">The options to customize redaction.</param>
		RedactionResult ReplaceText(Regex regularExpression, ReplacementOptions options);
	}
}
