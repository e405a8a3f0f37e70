/// <summary>
/// Holds five values (a name, a byte array, a title, an author and an integer) and adds each to
/// adhe through a BindingDescriptor that pairs boxed getter and setter delegates with the value
/// type and two tag names, one plain and one XMP path. The setter delegates cast the incoming
/// object directly, so a wrong type throws InvalidCastException and a null passed for the integer
/// throws NullReferenceException, while null is accepted for the strings and the array. The typed
/// Get and Set methods and the descriptors share the same fields, so each route sees the other's
/// changes.
/// </summary>
internal sealed class PropertyBag : SettingsBase
{
	private string name;

	private byte[] data;

	private string title;

	private string author;

	private int version;

	public PropertyBag()
	{
		adhe.Add(new BindingDescriptor(GetNameValue, SetNameValue, typeof(string), new string[] { "Product", "XMP-aux:Lens" }));
		adhe.Add(new BindingDescriptor(GetDataValue, SetDataValue, typeof(byte[]), new string[] { "Thumbnail", "XMP-xmp:Thumbnails/xmpGImg:image" }));
		adhe.Add(new BindingDescriptor(GetTitleValue, SetTitleValue, typeof(string), new string[] { "Label", "XMP-xmp:Nickname" }));
		// Author binds its own XMP tag, separate from name.
		adhe.Add(new BindingDescriptor(GetAuthorValue, SetAuthorValue, typeof(string), new string[] { "Author", "XMP-dc:Creator" }));
		adhe.Add(new BindingDescriptor(GetVersionValue, SetVersionValue, typeof(int), new string[] { "Rating percentage", "XMP-xmp:Rating" }));
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetAuthor()
	{
		return author;
	}

	public void SetAuthor(string value)
	{
		author = value;
	}

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int value)
	{
		version = value;
	}

	private object GetNameValue()
	{
		return GetName();
	}

	private void SetNameValue(object value)
	{
		SetName((string)value);
	}

	private object GetDataValue()
	{
		return GetData();
	}

	private void SetDataValue(object value)
	{
		SetData((byte[])value);
	}

	private object GetTitleValue()
	{
		return GetTitle();
	}

	private void SetTitleValue(object value)
	{
		SetTitle((string)value);
	}

	private object GetAuthorValue()
	{
		return GetAuthor();
	}

	private void SetAuthorValue(object value)
	{
		SetAuthor((string)value);
	}

	private object GetVersionValue()
	{
		return GetVersion();
	}

	private void SetVersionValue(object value)
	{
		SetVersion((int)value);
	}
}
