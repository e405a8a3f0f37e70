/*
 * Handles a WMF SetViewportOrg record by setting the viewport origin of the settings' style to the
 * record's point; any other record type throws ArgumentException naming both types.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetViewportOrgHandler : WmfObjectHandler
{
	public override void ProcessObject(WmfObject wmfObject, bool isPlayback, IBorderSettings settings)
	{
		WmfSetViewportOrg record = wmfObject as WmfSetViewportOrg;
		if (record == null)
		{
			throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		settings.GetStyle().GetViewport().SetOrigin(GraphicsConversions.ToDrawing(record.Point));
	}
}
