using System;

/// <summary>
/// Mutable details of one conversion step; every value can be changed after construction through
/// its setter.
/// </summary>
internal class ConvertingEventArgs : System.EventArgs 
{
	/// <summary>
	/// Backing fields are hidden from debugger views, so inspect them through the getters.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int _pageIndex;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _flagged;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ChangeScope _format;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ChangeKind2 _options;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string _sourceName;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long _length;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long _offset;

	/// <summary>
	/// Only the source name and options are set here; page index, length and offset start at 0, the
	/// flag at false, and the format at its default value.
	/// </summary>
	internal ConvertingEventArgs(string sourceName, ChangeKind2 options)
	{
		this._sourceName = sourceName;
		this._options = options;
	}

	/// <summary>
	/// Gets the page index.
	/// </summary>
	public int GetPageIndex()
	{
		return this._pageIndex;
	}

	/// <summary>
	/// Sets the page index.
	/// </summary>
	public void SetPageIndex(int value)
	{
		this._pageIndex = value;
	}

	/// <summary>
	/// Gets the format.
	/// </summary>
	public ChangeScope GetFormat()
	{
		return this._format;
	}

	/// <summary>
	/// Sets the format.
	/// </summary>
	public void SetFormat(ChangeScope value)
	{
		this._format = value;
	}

	/// <summary>
	/// Gets the flag.
	/// </summary>
	public bool GetFlagged()
	{
		return this._flagged;
	}

	/// <summary>
	/// Sets the flag; once set it stays set.
	/// </summary>
	public void MarkFlagged(bool value)
	{
		// The OR means passing false never clears an earlier true.
		this._flagged |= value;
	}

	/// <summary>
	/// Gets the options.
	/// </summary>
	public ChangeKind2 GetOptions()
	{
		return this._options;
	}

	/// <summary>
	/// Sets the options.
	/// </summary>
	public void SetOptions(ChangeKind2 value)
	{
		this._options = value;
	}

	/// <summary>
	/// Gets the source name.
	/// </summary>
	public string GetSourceName()
	{
		return this._sourceName;
	}

	/// <summary>
	/// Sets the source name.
	/// </summary>
	public void SetSourceName(string value)
	{
		this._sourceName = value;
	}

	/// <summary>
	/// Gets the length.
	/// </summary>
	public long GetLength()
	{
		return this._length;
	}

	/// <summary>
	/// Sets the length.
	/// </summary>
	public void SetLength(long value)
	{
		this._length = value;
	}

	/// <summary>
	/// Gets the offset.
	/// </summary>
	public long GetOffset()
	{
		return this._offset;
	}

	/// <summary>
	/// Sets the offset.
	/// </summary>
	public void SetOffset(long value)
	{
		this._offset = value;
	}
}
