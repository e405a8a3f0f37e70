/// <summary>
/// Writes the columns shorthand through the inherited ApplyBorder overload, which takes a property
/// name, a value and the important flag. A lone value goes out under one name. Otherwise
/// ChildCollector gathers the values, and only the first two are written, each under its own name,
/// so any further values are ignored.
/// </summary>
internal sealed class ColumnsSection : PropertyWriterBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923517764);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Columns;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
	{
		if (value.GetNext() == null)
		{
			ApplyBorder(sink, ResourceStrings2.GetString(-923512526), value, important);
			return;
		}
		System.Collections.Generic.IList<IValueAccessor> list = ChildCollector.Collect(value);
		ApplyBorder(sink, ResourceStrings2.GetString(-923512526), list[0], important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923512364), list[1], important);
	}
}
