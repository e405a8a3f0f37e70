/// <summary>
/// Singleton check that matches field characters whose field type has a nonzero category.
/// </summary>
internal sealed class FieldTypeFilter2 : IFieldCharCheck
{
	private FieldTypeFilter2()
	{
	}

	internal static readonly IFieldCharCheck Instance = new FieldTypeFilter2();

	bool IFieldCharCheck.IsMatch(ZenbeMex.Fields.FieldChar fieldChar)
	{
		return FieldTypes.GetFieldCategory(fieldChar.FieldType) != 0;
	}
}
