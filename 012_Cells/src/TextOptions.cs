/*
 * Holds the options for reading and writing delimited text. The chosen format sets the default
 * separator. Choosing a separator also updates whitespaceSeparator until SetWhitespaceSeparator is
 * called, which ends that link. The bufferSize and fieldSize values are each checked against their
 * max counterpart, where -1 means no max has been set.
 */
using System.Text;

internal sealed class TextOptions : BaseOptions
{
	private string separator;
	private bool trimValues;
	private INamedProperty[] columns;
	private bool hasHeader;
	internal bool ignoreEmpty = true;
	internal bool allowMultiline = true;
	internal char quoteChar = '"';
	internal bool quoteCharSet = true;
	internal bool whitespaceSeparator;
	/// <summary>
	/// Stays true until SetWhitespaceSeparator is called. While true, every separator change
	/// recomputes whitespaceSeparator.
	/// </summary>
	private bool autoWhitespaceSeparator = true;
	internal bool skipComments = true;
	internal bool preserveQuotes;
	internal int bufferSize;
	internal int fieldSize;
	/// <summary>
	/// -1 means unset. SetBufferSize then uses the fixed limit 1048575 instead.
	/// </summary>
	internal int maxBufferSize = -1;
	internal int maxFieldSize = -1;
	public TextOptions()
	{
		bmef = FileFormat.Csv;
		separator = ",";
	}
	public TextOptions(FileFormat format)
	{
		bmef = format;
		// Formats other than Csv, HTML and Tab leave separator null, and GetSeparatorChar then
		// reports ','.
		switch (format)
		{
			case FileFormat.Csv:
			case FileFormat.HTML:
				separator = ",";
				break;
			case FileFormat.Tab:
				separator = "\t";
				break;
		}
	}
	internal static ControlProperties Create(char separatorChar, bool option, string encodingName)
	{
		TextOptions options = new TextOptions();
		options.SetSeparatorChar(separatorChar);
		options.bwfc(option);
		if (encodingName != null)
		{
			// Applied only when a name is given. Encoding.GetEncoding throws for a name it does
			// not recognise.
			options.bwfc(Encoding.GetEncoding(encodingName));
		}
		return options;
	}
	internal override ControlProperties Clone()
	{
		TextOptions copy = new TextOptions();
		// Copies the base-class state first, then every field. The columns array is shared by
		// reference, not duplicated.
		copy.bwfc(this);
		copy.bmef = this.bmef;
		copy.separator = separator;
		copy.trimValues = trimValues;
		copy.columns = columns;
		copy.ignoreEmpty = ignoreEmpty;
		copy.hasHeader = hasHeader;
		copy.allowMultiline = allowMultiline;
		copy.quoteChar = quoteChar;
		copy.whitespaceSeparator = whitespaceSeparator;
		copy.autoWhitespaceSeparator = autoWhitespaceSeparator;
		copy.quoteCharSet = quoteCharSet;
		copy.skipComments = skipComments;
		copy.preserveQuotes = preserveQuotes;
		copy.bufferSize = bufferSize;
		copy.fieldSize = fieldSize;
		copy.maxBufferSize = maxBufferSize;
		copy.maxFieldSize = maxFieldSize;
		return copy;
	}
	public char GetSeparatorChar()
	{
		// A null or empty separator reads as ','. A longer separator reports only its first
		// character.
		if (separator != null && separator.Length >= 1)
		{
			return separator[0];
		}
		return ',';
	}
	public void SetSeparatorChar(char value)
	{
		if (value == ' ')
		{
			separator = " ";
			if (autoWhitespaceSeparator)
			{
				whitespaceSeparator = true;
			}
		}
		else
		{
			separator = value.ToString() ?? string.Empty;
			if (autoWhitespaceSeparator)
			{
				whitespaceSeparator = false;
			}
		}
	}
	public string GetSeparatorText()
	{
		return separator;
	}
	public void SetSeparatorText(string value)
	{
		separator = value;
		if (autoWhitespaceSeparator)
		{
			// Only the exact one-space string counts, so "  " or null sets it to false.
			whitespaceSeparator = value == " ";
		}
	}
	internal bool IsSingleCharSeparator()
	{
		return separator != null && separator.Length == 1;
	}
	public bool GetTrimValues()
	{
		return trimValues;
	}
	public void SetTrimValues(bool value)
	{
		trimValues = value;
	}
	public INamedProperty[] GetColumns()
	{
		return columns;
	}
	public void SetColumns(INamedProperty[] value)
	{
		columns = value;
	}
	internal bool GetIgnoreEmpty()
	{
		return ignoreEmpty;
	}
	internal void SetIgnoreEmpty(bool value)
	{
		ignoreEmpty = value;
	}
	public bool GetHasHeader()
	{
		return hasHeader;
	}
	public void SetHasHeader(bool value)
	{
		hasHeader = value;
	}
	public bool GetQuoteCharSet()
	{
		return quoteCharSet;
	}
	public void SetQuoteCharSet(bool value)
	{
		quoteCharSet = value;
	}
	public char GetQuoteChar()
	{
		return quoteChar;
	}
	public void SetQuoteChar(char value)
	{
		quoteChar = value;
		// Setting a character always marks the quote as set. SetQuoteCharSet(false) keeps the
		// stored character.
		quoteCharSet = true;
	}
	public bool GetWhitespaceSeparator()
	{
		return whitespaceSeparator;
	}
	public void SetWhitespaceSeparator(bool value)
	{
		whitespaceSeparator = value;
		// After this call, separator changes no longer alter whitespaceSeparator.
		autoWhitespaceSeparator = false;
	}
	public bool GetSkipComments()
	{
		return skipComments;
	}
	public void SetSkipComments(bool value)
	{
		skipComments = value;
	}
	public bool GetPreserveQuotes()
	{
		return preserveQuotes;
	}
	public void SetPreserveQuotes(bool value)
	{
		preserveQuotes = value;
	}
	public int GetBufferSize()
	{
		return bufferSize;
	}
	public void SetBufferSize(int value)
	{
		// Zero or negative input is stored as 0 instead of throwing.
		if (value <= 0)
		{
			bufferSize = 0;
			return;
		}
		if (maxBufferSize > 0)
		{
			// The value must stay strictly below the max. With maxBufferSize 100, 99 is stored and
			// 100 throws.
			if (value >= maxBufferSize)
			{
				throw new FormulaException(ErrorKind.Limitation, string.Concat(new string[]
				{
					"Starting index (",
					value.ToString(),
					") must be less than end row index (",
					maxBufferSize.ToString(),
					")"
				}));
			}
		}
		else
		{
			if (value > 1048575)
			{
				throw new FormulaException(ErrorKind.Limitation, "Starting index must be less than 1048576.");
			}
		}
		bufferSize = value;
	}
	public int GetFieldSize()
	{
		return fieldSize;
	}
	public void SetFieldSize(int value)
	{
		// Zero or negative input is stored as 0. Otherwise the value must be below maxFieldSize
		// when one is set, or at most 16383 when none is.
		if (value <= 0)
		{
			fieldSize = 0;
			return;
		}
		if (maxFieldSize > 0)
		{
			if (value >= maxFieldSize)
			{
				throw new FormulaException(ErrorKind.Limitation, string.Concat(new string[]
				{
					"End column index (",
					value.ToString(),
					") must be greater than start column index (",
					maxFieldSize.ToString(),
					")"
				}));
			}
		}
		else
		{
			if (value > 16383)
			{
				throw new FormulaException(ErrorKind.Limitation, "Start column index must be less than 16384.");
			}
		}
		fieldSize = value;
	}
	public int GetMaxBufferSize()
	{
		return maxBufferSize;
	}
	public void SetMaxBufferSize(int value)
	{
		if (value > 1048576)
		{
			throw new FormulaException(ErrorKind.Limitation, "End row index must be less than 1048576.");
		}
		// The max must be strictly greater than the current bufferSize, so set the max before a
		// large start value. With bufferSize 0, passing 0 or -1 throws, so the -1 default cannot
		// be restored through this setter.
		if (bufferSize >= value)
		{
			throw new FormulaException(ErrorKind.Limitation, "End row index must be greater than start row index.");
		}
		maxBufferSize = value;
	}
	public int GetMaxFieldSize()
	{
		return maxFieldSize;
	}
	public void SetMaxFieldSize(int value)
	{
		if (value > 16384)
		{
			throw new FormulaException(ErrorKind.Limitation, "End col index must be less than 16384.");
		}
		// The max must exceed the current fieldSize. With fieldSize 0, passing 0 or -1 throws.
		if (fieldSize >= value)
		{
			throw new FormulaException(ErrorKind.Limitation, "End column index must be greater than start column index.");
		}
		maxFieldSize = value;
	}
}
