/*
 * Stores the pen of a WmfCreatePenInDirect record in the style's object manager under the record's
 * index; any other record type raises ArgumentException naming both the handler type and the
 * record type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class CreatePenHandler : WmfObjectHandler
{
	public CreatePenHandler()
		:
		base()
	{
	}
	
	public override void ProcessObject(WmfObject wmfObject, bool defferFill, IBorderSettings manager)
	{
		WmfCreatePenInDirect wmfCreatePenInDirect = wmfObject as WmfCreatePenInDirect;
		if (wmfCreatePenInDirect == null)
		{
			throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		manager.GetStyle().GetObjectManager().SetPen(wmfCreatePenInDirect.Index, wmfCreatePenInDirect.LogPen);
	}
}
