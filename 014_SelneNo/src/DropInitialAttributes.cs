internal sealed partial class DropInitialAttributes : StyleSourceBase
{
	internal static DropInitialAttributes Create(StyleSource source)
	{
		return new DropInitialAttributes(source);
	}

	public bbx GetInitialValue()
	{
		// Each getter reads one drop-initial property from the style source through GetValue and
		// passes the raw value to a factory on its return type. The getters differ only in
		// property and type.
		return bbx.abmf(GetValue(CssProperty.DropInitialValue));
	}

	public ContextNode GetInitialSize()
	{
		return ContextNode.Create(GetValue(CssProperty.DropInitialSize));
	}

	public FlaggedEntry GetBeforeAlign()
	{
		return FlaggedEntry.Create(GetValue(CssProperty.DropInitialBeforeAlign));
	}

	public ValueHolder GetAfterAdjust()
	{
		return ValueHolder.Create(GetValue(CssProperty.DropInitialAfterAdjust));
	}

	public rs GetBeforeAdjust()
	{
		return rs.seb(GetValue(CssProperty.DropInitialBeforeAdjust));
	}
}
