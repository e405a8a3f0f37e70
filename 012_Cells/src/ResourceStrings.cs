/// <summary>
/// Supplies the text for each TokenProvider slot by looking up a fixed StringPool key. Each
/// override is a single lookup with no branching, and the class keeps no fields or cache, so every
/// call asks StringPool again. To change one entry, change the key passed in the matching method.
/// There are thirty-eight overrides, GetToken01 to GetToken38. GetToken11 stands before GetToken10
/// in the source, but each override is bound by its name, so their order has no effect.
/// </summary>
internal sealed class ResourceStrings : TokenProvider
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken01()
	{
		return StringPool.Lookup(-187906536);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken02()
	{
		return StringPool.Lookup(-187841728);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken03()
	{
		return StringPool.Lookup(-187906370);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken04()
	{
		return StringPool.Lookup(-187924400);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken05()
	{
		return StringPool.Lookup(-187923158);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken06()
	{
		return StringPool.Lookup(-187923050);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken07()
	{
		return StringPool.Lookup(-187922151);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken08()
	{
		return StringPool.Lookup(-187910469);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken09()
	{
		return StringPool.Lookup(-187922307);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken11()
	{
		return StringPool.Lookup(-187921561);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken10()
	{
		return StringPool.Lookup(-187922211);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken12()
	{
		return StringPool.Lookup(-187921240);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken13()
	{
		return StringPool.Lookup(-187901614);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken14()
	{
		return StringPool.Lookup(-187901462);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken15()
	{
		return StringPool.Lookup(-187901564);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken16()
	{
		return StringPool.Lookup(-187921053);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken17()
	{
		return StringPool.Lookup(-187921009);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken18()
	{
		return StringPool.Lookup(-187901858);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken19()
	{
		return StringPool.Lookup(-187905613);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken20()
	{
		return StringPool.Lookup(-187706089);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken21()
	{
		return StringPool.Lookup(-187901705);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken22()
	{
		return StringPool.Lookup(-187919688);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken23()
	{
		return StringPool.Lookup(-187901821);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken24()
	{
		return StringPool.Lookup(-187901101);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken25()
	{
		return StringPool.Lookup(-187900945);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken26()
	{
		return StringPool.Lookup(-187923220);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken27()
	{
		return StringPool.Lookup(-187908535);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken28()
	{
		return StringPool.Lookup(-187900999);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken29()
	{
		return StringPool.Lookup(-187921798);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken30()
	{
		return StringPool.Lookup(-187901347);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken31()
	{
		return StringPool.Lookup(-187921648);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken32()
	{
		return StringPool.Lookup(-187911275);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken33()
	{
		return StringPool.Lookup(-187901201);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken34()
	{
		return StringPool.Lookup(-187901311);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken35()
	{
		return StringPool.Lookup(-187900579);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken36()
	{
		return StringPool.Lookup(-187900425);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken37()
	{
		return StringPool.Lookup(-187710647);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetToken38()
	{
		return StringPool.Lookup(-187920657);
	}
}
