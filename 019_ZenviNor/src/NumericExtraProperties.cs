/// <summary>
/// Holds one integer and, after the base JSON output, writes it through fvoo under a
/// resource-string property name, with a null int as the default.
/// </summary>
internal sealed class NumericExtraProperties : ZenviNor.FileFormats.GLB.ExtraProperties
{
	private int number;
	public int GetValue()
	{
		return this.number;
	}

	public void SetValue(int value)
	{
		number = value;
	}

	internal override void WriteJson(ValueWriter5 writer)
	{
		base.WriteJson(writer);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923344725), new int?(number), default(int?));
	}
}
