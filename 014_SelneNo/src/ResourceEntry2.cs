/// <summary>
/// Mutable holder for a key, label, payload stream source and active flag; the constructor stores
/// aLang as the key and aName as the label, leaving payload null and active false until set.
/// </summary>
internal sealed class ResourceEntry2
{
	private string key;

	private string label;

	private StreamSource2 payload;

	private bool active;

	internal ResourceEntry2(string aLang, string aName)
	{
		key = aLang;
		label = aName;
	}

	internal string GetKey()
	{
		return key;
	}

	internal void SetKey(string value)
	{
		key = value;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal StreamSource2 GetPayload()
	{
		return payload;
	}

	internal void SetPayload(StreamSource2 value)
	{
		payload = value;
	}

	internal bool IsActive()
	{
		return active;
	}

	internal void SetActive(bool value)
	{
		active = value;
	}
}
