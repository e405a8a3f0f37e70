/*
 * Holds a string-kind typed value together with a settable integer and a default flag fixed when
 * the item is built.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class StringItem : TypedValueBase
{
	private int value;

	private readonly bool isDefault;

	public StringItem(object content, bool isDefault) : base(content, ValueKind2.String)
	{
		this.isDefault = isDefault;
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}

	public bool IsDefault()
	{
		return isDefault;
	}
}
