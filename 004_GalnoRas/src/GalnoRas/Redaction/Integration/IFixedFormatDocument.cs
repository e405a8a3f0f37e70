using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using GalnoRas.Redaction.Redactions;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to work with documents in fixed-layout format.
	/// </summary>
	[ComVisible(false)]
	public interface IFixedFormatDocument
	{
		/// <summary>
		/// Replaces annotation text(s) in the document with a specific replacement and options.
		/// </summary>
		/// <param name="regularExpression">The regular expression used to find text(s) for redaction in the whole document.</param>
		/// <param name="options">The options to customize redaction.</param>
		RedactionResult RedactAnnotation(Regex regularExpression, ReplacementOptions options);

		/// <summary>
		/// Loads and returns image instances of the document by applying refinement filter.
		/// Filtered image instances can be changed and its status is applied per instance.
		/// </summary>
		/// <param name="filters">The filters to load specific image instances.</param>
		IImageFormatInstance[] LoadImages(RedactionFilter[] filters);
	}
}
