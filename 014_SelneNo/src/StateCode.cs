/*
 * Pairs an integer code with display text from the string table, and offers four shared instances
 * for codes 0 to 3. ToString returns the text. Both fields carry serialization attributes, and a
 * private parameterless constructor is marked as the default.
 */
using SelneNo;

[Configuration(FormatKind.Fields)]
internal sealed class StateCode
{
	[Serialized]
	private string text;

	[Serialized]
	private int code;

	public static readonly StateCode Level2 = new StateCode(2, StringTable.GetString(1522779186));

	public static readonly StateCode Level1 = new StateCode(1, StringTable.GetString(1522780196));

	public static readonly StateCode Level0 = new StateCode(0, StringTable.GetString(1522782168));

	public static readonly StateCode Level3 = new StateCode(3, StringTable.GetString(1523049655));

	[DefaultConstructor]
	private StateCode()
	{
	}

	public StateCode(int code, string text)
	{
		this.text = text;
		this.code = code;
	}

	public override string ToString()
	{
		return text;
	}

	public int GetCode()
	{
		return code;
	}
}
