/// <summary>
/// Wraps a ValueList2 and returns it as the data handle. FromObject returns null for null input and
/// returns an existing HandleWrapper unchanged, so nothing is wrapped twice. Any other object is
/// turned into a list, and the two ValueSource2 factories choose between GetInstance and
/// GetRawInstance.
/// </summary>
internal sealed class HandleWrapper : DocumentHandleBase
{
	private readonly ValueList2 values;

	private HandleWrapper(ValueList2 values)
	{
		this.values = values;
	}

	public static HandleWrapper FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		if (source is HandleWrapper)
		{
			return (HandleWrapper)source;
		}
		return new HandleWrapper(ValueList2.GetInstance(source));
	}

	public static HandleWrapper FromSource(ValueSource2 source, bool isExplicit)
	{
		return new HandleWrapper(ValueList2.GetInstance(source, isExplicit));
	}

	public static HandleWrapper FromRawSource(ValueSource2 source, bool isExplicit)
	{
		return new HandleWrapper(ValueList2.GetRawInstance(source, isExplicit));
	}

	public override Asn1Object GetDataHandle()
	{
		return values;
	}
}
