internal sealed partial class FlaggedEntry : ValueNodeBase
{
	private ImageFormat4 value;
	private bool flag;

	/// <summary>
	/// Wraps the given value data in a new entry, whose stored value and flag are read through the
	/// getters below.
	/// </summary>
	internal static FlaggedEntry Create(ValueBase cqData)
	{
		return new FlaggedEntry(cqData);
	}

	public ImageFormat4 GetValue()
	{
		return value;
	}

	public bool GetFlag()
	{
		return flag;
	}
}
