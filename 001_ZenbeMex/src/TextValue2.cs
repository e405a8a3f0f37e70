/// <summary>
/// Wraps a FontSource2 and exposes its data handle. FromObject returns null for null, returns an
/// existing TextValue2 as is, and otherwise wraps a resolved source. The two FromHandle methods
/// differ only in which resolver they call.
/// </summary>
internal sealed class TextValue2 : DocumentHandleBase
{
	private readonly FontSource2 mSource;

	private TextValue2(FontSource2 source)
	{
		mSource = source;
	}

	public TextValue2(string value)
	{
		mSource = new FontSource2(value);
	}

	public static TextValue2 FromObject(object value)
	{
		if (value == null)
			return null;

		TextValue2 result = value as TextValue2;
		if (result != null)
			return result;

		return new TextValue2(FontSource2.Resolve(value));
	}

	public static TextValue2 FromHandle(ValueSource2 source, bool flag)
	{
		return new TextValue2(FontSource2.Resolve(source, flag));
	}

	public static TextValue2 FromHandleWithFlags(ValueSource2 source, bool flag)
	{
		return new TextValue2(FontSource2.ResolveWithFlags(source, flag));
	}

	public FontSource2 GetValueHolder()
	{
		return mSource;
	}

	public override Asn1Object GetDataHandle()
	{
		return mSource.GetDataHandle();
	}
}
