/// <summary>
/// Exposes entries of a PropertyStorage. GetValue switches on dtrd(): 0 gives null, 1 gives a
/// StringValue2 built from dtre() through ByteSourceHelper.dqke, and any other value gives a new
/// PlaceholderNode. The modified date is null when bmut() returns null. GetProperties wraps bmuq()
/// in a new collection on each call, and GetStyleSheet returns the annotation.
/// </summary>
internal sealed class ValueAccessor : StyleNameProvider
{
	internal readonly PropertyStorage Source;

	public ValueAccessor(PropertyStorage source)
	{
		Source = source;
	}

	public PropertyCollection2 GetProperties()
	{
		return new PropertyCollection2(Source.bmuq());
	}

	public object GetValue()
	{
		PropertyValueInfo info = Source.bmur();
		if (info.dtrd() == 0)
		{
			return null;
		}
		if (info.dtrd() == 1)
		{
			return new StringValue2(ByteSourceHelper.dqke((object)info.dtre()));
		}
		return new PlaceholderNode();
	}

	public System.DateTime GetCreated()
	{
		return Source.bmus().ckim();
	}

	public System.DateTime? GetModified()
	{
		return Source.bmut()?.ckim();
	}

	public Annotation2 GetAnnotation()
	{
		return Source.bmuu();
	}

	protected override Annotation2 GetStyleSheet()
	{
		return GetAnnotation();
	}
}
