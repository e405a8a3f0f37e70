/// <summary>
/// Supplies slab names: "Slab" or "Slablar" when b is set, otherwise "Slabs". The constructor sets
/// c from the same locale test that bVa1RIu applies.
/// </summary>
internal sealed class LocalizedSlabNames : bVa
{
	internal LocalizedSlabNames(E7a context, hP locale) : base(context)
	{
		this.c = (locale != null && Cka.A(locale, 80));
	}

	protected override bool bVa1RIu(hP locale)
	{
		return locale != null && Cka.A(locale, 80);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string bVa1RIr()
	{
		if (!this.b)
		{
			return "Slabs";
		}
		return "Slab";
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string bVa1RIs()
	{
		if (!this.b)
		{
			return "Slabs";
		}
		return "Slablar";
	}
}
