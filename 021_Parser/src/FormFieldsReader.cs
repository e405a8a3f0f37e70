/// <summary>
/// A reader of kind ItemKind.FormFields that holds the FieldDataReader passed at construction and
/// returns it from GetDataReader.
/// </summary>
internal sealed class FormFieldsReader : ReaderBase
{
	private FieldDataReader dataReader;

	public FormFieldsReader(FieldDataReader dataReader)
		: base(ItemKind.FormFields)
	{
		SetDataReader(dataReader);
	}

	public FieldDataReader GetDataReader()
	{
		return dataReader;
	}

	private void SetDataReader(FieldDataReader value)
	{
		dataReader = value;
	}
}
