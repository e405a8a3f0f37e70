/// <summary>
/// Holds a key, label, tag and length, set by the constructor, plus a parent EncryptionInfo that is
/// null until SetParent is called. Each field has a plain getter and setter with no checks, so any
/// string or length, including null or negative, is stored as given.
/// </summary>
internal sealed class ResourceRecord
{
	private string key;

	private string label;

	private string tag;

	private int length;

	private EncryptionInfo parent;

	internal ResourceRecord(string key, string label, string tag, int length)
	{
		this.key = key;
		this.label = label;
		this.tag = tag;
		this.length = length;
	}

	internal string Key()
	{
		string result = key;
		return result;
	}

	internal void SetKey(string value)
	{
		key = value;
	}

	internal string Label()
	{
		string result = label;
		return result;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal string Tag()
	{
		string result = tag;
		return result;
	}

	internal void SetTag(string value)
	{
		tag = value;
	}

	internal int Length()
	{
		int result = length;
		return result;
	}

	internal void SetLength(int value)
	{
		length = value;
	}

	internal EncryptionInfo Parent()
	{
		EncryptionInfo result = parent;
		return result;
	}

	internal void SetParent(EncryptionInfo value)
	{
		parent = value;
	}
}
