/// <summary>
/// Holds a label and three integers (count, offset and limit) and exposes them as typed get/set
/// bindings in the inherited entries list, so generic code can read and write them as objects. The
/// constructor registers the four bindings in a fixed order, with names taken from StringTable. The
/// label passes through ZeroWidthText.NormalizePrefix both when set and when read.
/// </summary>
internal sealed class DocumentOptions : PropertyContainer
{
	private string label;

	private int count;

	private int offset;

	private int limit;

	public DocumentOptions()
	{
		entries.Add(new ActionBinding(GetLabelObject, SetLabelObject, typeof(string), StringTable.GetString(1523055121)));
		entries.Add(new ActionBinding(GetCountObject, delegate(object value)
		{
			SetCount((int)value);
		}, typeof(int), StringTable.GetString(1522740930)));
		entries.Add(new ActionBinding(GetOffsetObject, SetOffsetObject, typeof(int), StringTable.GetString(1522877952)));
		entries.Add(new ActionBinding(delegate
		{
			return GetLimit();
		}, SetLimitObject, typeof(int), StringTable.GetString(1522740913)));
	}

	public string GetLabel()
	{
		// Reading normalizes the label again and writes the result back into the field.
		label = ZeroWidthText.NormalizePrefix(label);
		return label;
	}

	public void SetLabel(string value)
	{
		label = ZeroWidthText.NormalizePrefix(value);
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		limit = value;
	}

	private object GetLabelObject()
	{
		return GetLabel();
	}

	/// <summary>
	/// The object setters cast directly, so a value of the wrong type throws.
	/// </summary>
	private void SetLabelObject(object value)
	{
		SetLabel((string)value);
	}

	private object GetCountObject()
	{
		return GetCount();
	}

	private object GetOffsetObject()
	{
		return GetOffset();
	}

	private void SetOffsetObject(object value)
	{
		SetOffset((int)value);
	}

	private void SetLimitObject(object value)
	{
		SetLimit((int)value);
	}
}
