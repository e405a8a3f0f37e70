/// <summary>
/// Three column width modes: Default 0, Fixed 1, Variable 2.
/// </summary>
internal enum ColumnWidthMode
{
	Default,
	Fixed,
	Variable
}
