/// <summary>
/// Mutable holder of integer codes that start at -1 as an unset marker, except fallbackCode, which
/// starts at 1252, plus a locked switch. The default and code-page getters substitute a value while
/// those codes are unset. Setting the last or pending code also copies it to preferredCode when
/// DocumentFormatConverter.IsParagraphBoundary accepts it.
/// </summary>
internal sealed class TextEncodingState
{
	internal int ValueOne = -1;

	internal int ValueTwo = -1;

	internal int ValueThree = -1;

	internal int ValueFour = -1;

	private int defaultCode = -1;

	private int codePage = -1;

	private int lastCode = -1;

	private int preferredCode = -1;

	private int pendingCode = -1;

	private int fallbackCode = 1252;

	private bool locked;

	public TextEncodingState()
	{
	}

	internal int GetDefaultCode()
	{
		// An unset default (-1) reads as 0.
		if (defaultCode == -1)
		{
			return 0;
		}
		return defaultCode;
	}

	internal void SetDefaultCode(int value)
	{
		defaultCode = value;
	}

	internal int GetCodePage()
	{
		// Falls back to the raw defaultCode rather than GetDefaultCode, so with both codes unset
		// this returns -1, not 0.
		if (codePage == -1)
		{
			return defaultCode;
		}
		return codePage;
	}

	internal void SetCodePage(int value)
	{
		codePage = value;
	}

	internal int GetLastCode()
	{
		return lastCode;
	}

	internal void SetLastCode(int value)
	{
		lastCode = value;
		// preferredCode follows only values that pass the boundary check; any other value leaves
		// the previous preference in place.
		if (DocumentFormatConverter.IsParagraphBoundary(value))
		{
			preferredCode = value;
		}
	}

	internal int GetPreferredCode()
	{
		return preferredCode;
	}

	internal void SetPreferredCode(int value)
	{
		preferredCode = value;
	}

	internal int GetEffectiveCode()
	{
		// preferredCode is returned only when DocumentFormatConverter accepts it as a paragraph
		// boundary or an inline object kind; otherwise the result is 1025.
		if (!DocumentFormatConverter.IsParagraphBoundary(preferredCode) && !DocumentFormatConverter.IsInlineObjectKind(preferredCode))
		{
			return 1025;
		}
		return preferredCode;
	}

	internal int GetPendingCode()
	{
		return pendingCode;
	}

	internal void SetPendingCode(int value)
	{
		pendingCode = value;
		if (DocumentFormatConverter.IsParagraphBoundary(value))
		{
			preferredCode = value;
		}
	}

	internal int GetFallbackCode()
	{
		return fallbackCode;
	}

	internal void SetFallbackCode(int value)
	{
		fallbackCode = value;
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void SetLocked(bool value)
	{
		locked = value;
	}
}
