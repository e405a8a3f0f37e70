/// <summary>
/// Wraps argument lists as a node whose Zip output holds one list, or a pair when extraItems is
/// non-null. WrapObject returns null for null, passes an existing wrapper through unchanged and
/// converts any other value with ArgumentList.GetInstance. The two source factories differ only in
/// calling GetInstance or GetInstanceStrict.
/// </summary>
internal sealed class ShapeTransformWrapper : NodeBase2
{
	private readonly ArgumentList items;

	private readonly ArgumentList extraItems;

	public ShapeTransformWrapper(ProtectionWrapper source)
	{
		items = new ValueCollection2((NodeBase2)source);
	}

	public static ShapeTransformWrapper WrapObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		ShapeTransformWrapper wrapper = value as ShapeTransformWrapper;
		if (wrapper != null)
		{
			return wrapper;
		}
		return new ShapeTransformWrapper(ArgumentList.GetInstance(value));
	}

	public static ShapeTransformWrapper WrapSource(SourceStream source, bool declaredExplicitly)
	{
		return new ShapeTransformWrapper(ArgumentList.GetInstance(source, declaredExplicitly));
	}

	public static ShapeTransformWrapper WrapSourceStrict(SourceStream source, bool declaredExplicitly)
	{
		return new ShapeTransformWrapper(ArgumentList.GetInstanceStrict(source, declaredExplicitly));
	}

	public override AsnObject Zip()
	{
		if (extraItems != null)
		{
			return ValueCollection2.FromPair(items, extraItems);
		}
		return ValueCollection2.FromSingle(items);
	}
}
