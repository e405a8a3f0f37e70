/// <summary>
/// Holds the data for a font entry. The constructor sets key and source; label, meta and the hidden
/// flag start as null, null and false and are set later through their setters. No method checks or
/// links the fields.
/// </summary>
internal sealed class FontEntry
{
	private string label;

	private string key;

	private string source;

	private StreamSource3 meta;

	private bool isHidden;

	internal FontEntry(string key, string source)
	{
		this.key = key;
		this.source = source;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal string GetKey()
	{
		return this.key;
	}

	internal void SetKey(string value)
	{
		this.key = value;
	}

	internal string GetSource()
	{
		return this.source;
	}

	internal void SetSource(string value)
	{
		this.source = value;
	}

	internal StreamSource3 GetMeta()
	{
		return this.meta;
	}

	internal void SetMeta(StreamSource3 value)
	{
		this.meta = value;
	}

	internal bool GetIsHidden()
	{
		return this.isHidden;
	}

	internal void SetIsHidden(bool value)
	{
		this.isHidden = value;
	}
}
