/*
 * A Painter holding a list of Vector3D2 rows that starts empty and can be replaced with SetRows.
 * Paint passes the instance itself to the visitor's Visit.
 */
using System.Collections.Generic;

internal sealed class RowSet:Painter
{
    List<Vector3D2[]> rows;

    public RowSet()
    {
        rows = new List<Vector3D2[]>();
    }

    public List<Vector3D2[]> GetRows()
    {
        return this.rows;
    }

    public void SetRows(List<Vector3D2[]> value)
    {
        rows = value;
    }


    #region 公共方法
    public override void Paint(IEntityVisitor d)
    {
        d.Visit(this);
    }
    #endregion
}
