/*
 * Applies a WmfSetMapMode record by casting its MapMode to EmfMapMode and setting it on the
 * owner's recorder. Any other WmfObject type raises an ArgumentException naming both types.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfSetMapModeHandler2 : WmfObjectHandler
{

	public WmfSetMapModeHandler2()
	{
	}

	public override void ProcessObject(WmfObject wmfObject, bool isEmfLoading, IBorderSettings ownerImage)
	{
		WmfSetMapMode castObject = wmfObject as WmfSetMapMode;
		if (castObject == null)
		{
			throw new ArgumentException(
				GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}

		var mapMode = castObject.MapMode;
		ownerImage.GetStyle().GetRecorder().SetMapMode((EmfMapMode)mapMode);
	}
}
