/// <summary>
/// Supplies nine fixed labels. Each override returns its own entry from StringTable2 and has no
/// state or input.
/// </summary>
internal sealed class ResourceLabels : NameProvider3
{
	public ResourceLabels()
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label1()
	{
		return StringTable2.Lookup(-2076706247);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label2()
	{
		return StringTable2.Lookup(-2076706643);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label3()
	{
		return StringTable2.Lookup(-2076706555);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label4()
	{
		return StringTable2.Lookup(-2076706490);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label5()
	{
		return StringTable2.Lookup(-2076706203);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label6()
	{
		return StringTable2.Lookup(-2076706142);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label7()
	{
		return StringTable2.Lookup(-2076706079);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label8()
	{
		return StringTable2.Lookup(-2076705502);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Label9()
	{
		return StringTable2.Lookup(-2076705433);
	}
}
