/*
 * Stores rendering switches and text settings: flags, a prefix, a suffix and a value source, each
 * behind a getter and setter that only read or assign the field. Enabled and Locked have no
 * accessors and are set directly.
 */
using System;
using System.ComponentModel;

internal sealed class RenderOptions2
{
	internal bool Enabled;

	private bool suppressed;

	private bool flagged;

	private bool ignoreTitle;

	internal bool Compact;

	internal string Prefix;

	internal string Suffix;

	internal bool Locked;

	private CellFormat7 valueSource;

	public bool IsSuppressed()
	{
		return suppressed;
	}

	public void SetSuppressed(bool value)
	{
		suppressed = value;
	}

	public bool IsFlagged()
	{
		return flagged;
	}

	public void SetFlagged(bool value)
	{
		flagged = value;
	}

	[Obsolete("Use JsonLayoutOptions.IgnoreTitle property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public bool IgnoreTitle
	{
		get
		{
			return ignoreTitle;
		}
		set
		{
			ignoreTitle = value;
		}
	}

	[Obsolete("Use JsonLayoutOptions.IgnoreTitle property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public bool IgnoreTitleLegacy
	{
		get
		{
			return ignoreTitle;
		}
		set
		{
			ignoreTitle = value;
		}
	}

	public bool IsTitleIgnored()
	{
		return ignoreTitle;
	}

	public void SetTitleIgnored(bool value)
	{
		ignoreTitle = value;
	}

	public bool IsCompact()
	{
		return Compact;
	}

	public void SetCompact(bool value)
	{
		Compact = value;
	}

	public string GetPrefix()
	{
		return Prefix;
	}

	public void SetPrefix(string value)
	{
		Prefix = value;
	}

	public string GetSuffix()
	{
		return Suffix;
	}

	public void SetSuffix(string value)
	{
		Suffix = value;
	}

	public CellFormat7 GetValueSource()
	{
		return valueSource;
	}

	public void SetValueSource(CellFormat7 value)
	{
		valueSource = value;
	}
}
