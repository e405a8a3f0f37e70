/*
 * Holds save options for the SpreadsheetML format. expandRanges defaults to false, and
 * preserveFormulas and includeStyles default to true. Both constructors set the format to
 * SpreadsheetML. CopyFrom copies the base settings, and it copies the three flags only from
 * another SpreadsheetSaveOptions.
 */
using System;
using System.ComponentModel;

internal sealed class SpreadsheetSaveOptions : SaveOptions
{
	private bool expandRanges;

	private bool preserveFormulas = true;

	private bool includeStyles = true;

	public SpreadsheetSaveOptions()
	{
		PoiStyle = DocumentFormat.SpreadsheetML;
	}

	[Obsolete("Use SpreadsheetML2003SaveOptions() constructor instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public SpreadsheetSaveOptions(DocumentFormat saveFormat)
	{
		PoiStyle = DocumentFormat.SpreadsheetML;
	}

	internal override SaveOptions CreateCopy()
	{
		// Returns a new instance with default flag values rather than this object's values.
		// CopyFrom is what transfers the current settings.
		return new SpreadsheetSaveOptions();
	}

	internal override void CopyFrom(SaveOptions options)
	{
		base.CopyFrom(options);
		// When the source is some other SaveOptions type, this object's three flags stay
		// unchanged.
		if (options is SpreadsheetSaveOptions)
		{
			SpreadsheetSaveOptions spreadsheetSaveOptions = (SpreadsheetSaveOptions)options;
			expandRanges = spreadsheetSaveOptions.expandRanges;
			preserveFormulas = spreadsheetSaveOptions.preserveFormulas;
			includeStyles = spreadsheetSaveOptions.includeStyles;
		}
	}

	public bool GetPreserveFormulas()
	{
		return preserveFormulas;
	}

	public void SetPreserveFormulas(bool preserveFormulas)
	{
		this.preserveFormulas = preserveFormulas;
	}

	public bool GetIncludeStyles()
	{
		return includeStyles;
	}

	public void SetIncludeStyles(bool includeStyles)
	{
		this.includeStyles = includeStyles;
	}

	public bool GetExpandRanges()
	{
		return expandRanges;
	}

	public void SetExpandRanges(bool expandRanges)
	{
		this.expandRanges = expandRanges;
	}
}
