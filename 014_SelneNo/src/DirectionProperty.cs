/// <summary>
/// Describes an inherited CSS property whose default is Ltr and whose valid values are Ltr and Rtl
/// under two StringTable names; the static constructor builds that table once and ValidValues
/// returns the same shared instance to every caller.
/// </summary>
internal sealed class DirectionProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> _values;

	static DirectionProperty()
	{
		_values = new NamedDictionary<ValueCodeBase>();

		_values.Set(StringTable.GetString(1522925807), CssValues.CssValueSet.Ltr);
		_values.Set(StringTable.GetString(1522925777), CssValues.CssValueSet.Rtl);
	}

	public DirectionProperty()
	{
	}

	public override string Name
	{
		get { return StringTable.GetString(1522936085); }
	}

	public override CssProperty2 Kind
	{
		get { return CssProperty2.Direction; }
	}

	public override bool IsInherited
	{
		get { return true; }
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.Ltr;
	}

	public override NamedDictionary<ValueCodeBase> ValidValues()
	{
		return _values;
	}
}
