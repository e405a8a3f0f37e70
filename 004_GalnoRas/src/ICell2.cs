/// <summary>
/// Cell linked to its previous and next row and cell, plus its table reference and model.
/// </summary>
internal interface ICell2
{
	CellReference2 BaseTable();

	TableModel Model();

	ICell2 PreviousRow();

	ICell2 NextRow();

	ICell2 PreviousCell();

	ICell2 NextCell();
}
