using System.Drawing;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Combines text redaction by pattern with redactor of image area.
	/// </summary>
	[ComVisible(false)]
	public class PageAreaRedaction : RegexRedaction
	{
		/// <summary>
		/// Creates a new instance of <see cref="PageAreaRedaction"/>.
		/// </summary>
		/// <param name="regex">Regular expression for text replacement.</param>
		/// <param name="options">Options for the text replacement.</param>
		/// <param name="imageOptions">Options for image area replacement.</param>
		public PageAreaRedaction(Regex regex, ReplacementOptions options, RegionReplacementOptions imageOptions)
			: base(regex, options)
		{
			ImageOptions = imageOptions;
		}

		/// <summary>
		/// Gets options for image area redaction.
		/// </summary>
		public RegionReplacementOptions ImageOptions { get; private set; }

		/// <summary>
		/// Applies this redaction on a document instance
		/// </summary>
		/// <param name="formatInstance">Document instance.</param>
		/// <returns>Log entry for this redaction.</returns>
		public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
		{
			var logEntryBuilder = new RedactionSession(this);
			// Text is redacted first, then annotations, then the image area. Each step adds its
			// own entry.
			logEntryBuilder.AddEntry(base.ApplyTo(formatInstance));

			IFixedFormatDocument fixedDoc = formatInstance as IFixedFormatDocument;
			if (fixedDoc != null)
			{
				logEntryBuilder.AddEntry(new RedactorLogEntry(this, fixedDoc.RedactAnnotation(RegularExpression, ActionOptions)));

				if (ImageOptions != null) {
					// The area starts at (0,0) with ImageOptions.Size. It shares the text options'
					// filters, so a PageAreaFilter among them clips the filled area.
					ImageAreaRedaction area = new ImageAreaRedaction(new Point(0,0), ImageOptions);
					area.SetFilters(ActionOptions.Filters);
					logEntryBuilder.AddEntry(area.ApplyTo(formatInstance));
				}

				// What is returned is the session's last entry.
				return logEntryBuilder.GetLastEntry();
			}
			else
			{
				var redactionResult = RedactionResult.Skipped("This format is not an instance of fixed format document");
				return new RedactorLogEntry(this, redactionResult);
			}
		}
	}
}
