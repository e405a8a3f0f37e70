/// <summary>
/// Styled change exposing a name, a value string and a checked flag.
/// </summary>
internal interface FieldResult : IStyledChange
{
	string GetName();

	string GetValue();

	bool IsChecked();
}
