/// <summary>
/// Describes the Display property: it is not inherited, its initial value is aufc, and
/// GetKeywordMap hands out a table mapping sixteen strings to values. The static constructor fills
/// the table once, and the same instance is returned to every caller, so all DisplayProperty
/// objects share it. aufc is also the table's first entry, so the initial value can be reached by
/// string as well. No resolving method is overridden here, so that behaviour comes from
/// BlendModeBase.
/// </summary>
internal sealed class DisplayProperty : BlendModeBase
{
	private static NamedDictionary<ValueCodeBase> keywordMap;

	static DisplayProperty()
	{
		keywordMap = new NamedDictionary<ValueCodeBase>();
		keywordMap.Set(StringTable.GetString(1522925787), CssValues.CssValueSet.aufc);
		keywordMap.Set(StringTable.GetString(1522925774), CssValues.CssValueSet.aufd);
		keywordMap.Set(StringTable.GetString(1522925746), CssValues.CssValueSet.aufe);
		keywordMap.Set(StringTable.GetString(1522925727), CssValues.CssValueSet.auff);
		keywordMap.Set(StringTable.GetString(1522925730), CssValues.CssValueSet.aufg);
		keywordMap.Set(StringTable.GetString(1522926448), CssValues.CssValueSet.aufh);
		keywordMap.Set(StringTable.GetString(1522926436), CssValues.CssValueSet.aufi);
		keywordMap.Set(StringTable.GetString(1522926417), CssValues.CssValueSet.aufj);
		keywordMap.Set(StringTable.GetString(1522926415), CssValues.CssValueSet.aufk);
		keywordMap.Set(StringTable.GetString(1522926374), CssValues.CssValueSet.aufl);
		keywordMap.Set(StringTable.GetString(1522926361), CssValues.CssValueSet.aufm);
		keywordMap.Set(StringTable.GetString(1522926345), CssValues.CssValueSet.aufn);
		keywordMap.Set(StringTable.GetString(1522926560), CssValues.CssValueSet.aufo);
		keywordMap.Set(StringTable.GetString(1522926557), CssValues.CssValueSet.aufp);
		keywordMap.Set(StringTable.GetString(1522926540), CssValues.CssValueSet.aufq);
		keywordMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
	}

	public DisplayProperty()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPropertyName()
	{
		return StringTable.GetString(1522936069);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetPropertyId()
	{
		return CssProperty2.Display;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetInitialValue()
	{
		return CssValues.CssValueSet.aufc;
	}

	public override NamedDictionary<ValueCodeBase> GetKeywordMap()
	{
		return keywordMap;
	}
}
