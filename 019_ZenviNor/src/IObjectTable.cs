/// <summary>
/// Object table read by index, by row or at the current position, with columns, rows, value
/// formatting and cell writes by row and column.
/// </summary>
internal interface IObjectTable : ICounterState
{
	object GetObject(int index);

	object GetCurrent();

	IItemSet GetColumns();

	IDynamicAccessor GetRows();

	void SetIsReadOnly(bool value);

	object GetRow(int index);

	string FormatValue(object x, object y);

	void SetValue(object target, int row, int column, object value);
}
