/*
 * Base for output adapters. CreateResultBuilder pulls the highlight tags from the options and
 * hands them to each subclass's BuildResultBuilder, which creates the output session.
 */
using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>The base class for all output adapter classes.</summary>
	[ComVisible(false)]
	public abstract class OutputAdapter : ResultBuilderFactory
	{
		internal abstract DataSourceKind GetOutputKind();

		internal abstract IOutputSession BuildResultBuilder(string startTag, string endTag);

		internal override IOutputSession CreateResultBuilder(TextOptions textOptions)
		{
			// Options that are not HighlightOptions, null included, leave both tags empty.
			string startTag = string.Empty;
			string endTag = string.Empty;
			HighlightOptions highlightOptions = textOptions as HighlightOptions;
			if (highlightOptions != null)
			{
				startTag = highlightOptions.TermHighlightStartTag;
				endTag = highlightOptions.TermHighlightEndTag;
			}
			var result = this.BuildResultBuilder(startTag, endTag);
			return result;
		}
	}
}
