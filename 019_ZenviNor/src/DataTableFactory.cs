/// <summary>
/// Returns a new data table object on every call to GetBaseObject.
/// </summary>
internal sealed class DataTableFactory : IBaseObjectProvider
{
	public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
	{
		return new ZenviNor.FileFormats.Cad.CadObjects.DataTable.CadDataTable();
	}
}
