/// <summary>
/// Pairs a field start node with its field code string; both are fixed at construction and returned
/// as stored by the two getters.
/// </summary>
internal sealed class FieldStartEntry
{
	private readonly ZenbeMex.Fields.FieldStart fieldStart;

	private readonly string fieldCode;

	public FieldStartEntry(ZenbeMex.Fields.FieldStart fieldStart, string fieldCode)
	{
		this.fieldStart = fieldStart;
		this.fieldCode = fieldCode;
	}

	internal ZenbeMex.Fields.FieldStart GetFieldStart()
	{
		return fieldStart;
	}

	internal string GetFieldCode()
	{
		return fieldCode;
	}
}
