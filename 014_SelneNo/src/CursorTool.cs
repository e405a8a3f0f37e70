/// <summary>
/// Describes a cursor property: a label from the string table, the CSS property kind Cursor, an
/// interactive flag, and the named values it accepts. The name-to-value table is static and is
/// filled once by the static constructor. Modes hands out that same table, and DefaultMode returns
/// the value that is registered first.
/// </summary>
internal sealed class CursorTool : BlendModeBase
{
	/// <summary>
	/// This table is shared by all instances, and Modes returns it directly, so a change made
	/// through one caller is seen by all of them.
	/// </summary>
	private static NamedDictionary<ValueCodeBase> modes;

	public override string Label()
	{
		return StringTable.GetString(1522936102);
	}

	public override CssProperty2 CursorKind()
	{
		return CssProperty2.Cursor;
	}

	public override bool IsInteractive()
	{
		return true;
	}

	/// <summary>
	/// This registers 17 names from the string table, each mapped to a CSS value code. Each name is
	/// added only once, here.
	/// </summary>
	static CursorTool()
	{
		modes = new NamedDictionary<ValueCodeBase>();
		modes.czgu(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
		modes.czgu(StringTable.GetString(1522926030), CssValues.CssValueSet.auem);
		modes.czgu(StringTable.GetString(1522928713), CssValues.CssValueSet.auen);
		modes.czgu(StringTable.GetString(1522926014), CssValues.CssValueSet.aueo);
		modes.czgu(StringTable.GetString(1522925996), CssValues.CssValueSet.auep);
		modes.czgu(StringTable.GetString(1522925969), CssValues.CssValueSet.aueq);
		modes.czgu(StringTable.GetString(1522925958), CssValues.CssValueSet.auer);
		modes.czgu(StringTable.GetString(1522925686), CssValues.CssValueSet.aues);
		modes.czgu(StringTable.GetString(1522925670), CssValues.CssValueSet.auet);
		modes.czgu(StringTable.GetString(1522925655), CssValues.CssValueSet.aueu);
		modes.czgu(StringTable.GetString(1522925639), CssValues.CssValueSet.auev);
		modes.czgu(StringTable.GetString(1522925623), CssValues.CssValueSet.auew);
		modes.czgu(StringTable.GetString(1522925604), CssValues.CssValueSet.auex);
		modes.czgu(StringTable.GetString(1522925589), CssValues.CssValueSet.auey);
		modes.czgu(StringTable.GetString(1522925598), CssValues.CssValueSet.auez);
		modes.czgu(StringTable.GetString(1522925808), CssValues.CssValueSet.aufa);
		modes.czgu(StringTable.GetString(1522925571), CssValues.CssValueSet.aufb);
	}

	/// <summary>
	/// This is the same value as the first entry registered in the static constructor.
	/// </summary>
	public override ValueCodeBase DefaultMode()
	{
		return CssValues.CssValueSet.auad;
	}

	public override NamedDictionary<ValueCodeBase> Modes()
	{
		return CursorTool.modes;
	}
}
