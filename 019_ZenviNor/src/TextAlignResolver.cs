/// <summary>
/// Resolves the text-align value. A static registry maps five resource-string keywords to values,
/// two of them to fjsz, and a base result of fjui falls back to fjsx. For a locked flag,
/// ResolveExpression first checks the ancestor: if its display is fjye and its text-align is fjsz,
/// the value becomes fjsx and both margins become fjss. It then mirrors fjsx and fjtb when
/// direction computes to fjyj.
/// </summary>
internal sealed class TextAlignResolver : NamedValueReader2
{
	private static Registry2<CodedValue> etez;

	static TextAlignResolver()
	{
		etez = new Registry2<CodedValue>();
		etez.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
		etez.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
		etez.droj(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.fjsz);
		etez.droj(ResourceStrings2.GetString(-923519822), StyleCatalog.Primitives2.fjzm);
		etez.droj(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.fjsz);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512976);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.TextAlign;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	/// <inherit />
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjsx;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return etez;
	}

	/// <inherit />
	public override CodedValue ResolveExpression(IResourceStore a, StyleResolver b, string c, ObjectFlagTable g, CodedValue i, int j)
	{
		if (g.IsLocked(j))
		{
			IResourceStore store = StyleResolver.FindAncestorContext((IDrawingDocument)a);
			if (store != null)
			{
				ObjectFlagTable table = store.GetResource(null);
				if (table != null)
				{
					CodedValue display = table.GetObject(b.GetPropertyIndex(CssProperty.Display));
					if (display != null && display == StyleCatalog.Primitives2.fjye)
					{
						CodedValue textAlign = table.GetObject(b.GetPropertyIndex(CssProperty.TextAlign));
						if (textAlign != null && textAlign == StyleCatalog.Primitives2.fjsz)
						{
							int num = b.GetPropertyIndex(CssProperty.MarginLeft);
							int num2 = b.GetPropertyIndex(CssProperty.MarginRight);
							// Margins are written only when neither is set, so explicit margins
							// survive and the incoming value stays as given.
							if (g.GetObject(num) == null && g.GetObject(num2) == null)
							{
								i = StyleCatalog.Primitives2.fjsx;
								g.SetObject(num, StyleCatalog.Primitives2.fjss);
								g.SetObject(num2, StyleCatalog.Primitives2.fjss);
							}
						}
					}
				}
			}
		}
		// Example: a locked flag, fjsx and direction fjyj give fjtb. Under fjyj, other values,
		// null included, reach the final return unchanged. Otherwise a locked non-null value is
		// kept and anything else becomes fjsx.
		if (i == null || i is WrappingItem || g.IsLocked(j))
		{
			int num3 = b.GetPropertyIndex(CssProperty.Direction);
			if (b.GetComputedValue(a, c, num3) == StyleCatalog.Primitives2.fjyj)
			{
				if (i == StyleCatalog.Primitives2.fjsx)
				{
					return StyleCatalog.Primitives2.fjtb;
				}
				if (i == StyleCatalog.Primitives2.fjtb)
				{
					return StyleCatalog.Primitives2.fjsx;
				}
			}
			else
			{
				if (g.IsLocked(j) && i != null)
				{
					return i;
				}
				return StyleCatalog.Primitives2.fjsx;
			}
		}
		return i;
	}

	/// <inherit />
	public override CodedValue CreateExpression(IValueAccessor a, StyleResolver b)
	{
		CodedValue value = base.CreateExpression(a, b);
		if (value == StyleCatalog.Primitives2.fjui)
		{
			return CreateDefault();
		}
		return value;
	}
}
