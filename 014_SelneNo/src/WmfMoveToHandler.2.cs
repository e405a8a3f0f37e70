/// <summary>
/// Applies a WMF move-to record. With b true the point becomes c's offset; otherwise MoveTo is
/// called on the path of c's style with the point as a PointF. Any other record type throws
/// ArgumentException naming both types.
/// </summary>
internal sealed class WmfMoveToHandler : WmfObjectHandler
{
	public WmfMoveToHandler(){}
	public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject a, bool b, IBorderSettings c)
	{
		SelneNo.FileFormats.Wmf.Objects.WmfMoveTo g = a as SelneNo.FileFormats.Wmf.Objects.WmfMoveTo;
		if (g == null)
		{
			throw new System.ArgumentException(this.GetType().Name + StringTable.GetString(1522765473) + a.GetType().Name);
		}
		if (b)
		{
			c.SetOffset(g.Point);
		}
		else
		{
			c.GetStyle().GetPath().MoveTo((SelneNo.PointF)g.Point);
		}
	}
}
