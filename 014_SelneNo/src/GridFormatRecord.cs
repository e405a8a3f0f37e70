/*
 * Record of type GRIDFORMAT whose constructor registers seven columns for fixed group codes, each
 * given the same empty text. It also keeps a list of grid attributes, and visitors reach it
 * through VisitRecord120.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class GridFormatRecord : EntityWithChildren
{
	private List<CadAttribute> gridItems;

	public GridFormatRecord()
	{
		SetStyleRef(ObjectType.GRIDFORMAT);
		string text = string.Empty;
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, text);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject)this, text);
		// GetGridItems returns this list itself, so callers that add to it change the record
		// directly.
		gridItems = new List<CadAttribute>();
	}

	public List<CadAttribute> GetGridItems()
	{
		return gridItems;
	}

	public void SetGridItems(List<CadAttribute> value)
	{
		gridItems = value;
	}

	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
	{
		visitor.VisitRecord120(this);
	}
}
