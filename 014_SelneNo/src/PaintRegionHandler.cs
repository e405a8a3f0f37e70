/*
 * Handles WMF paint-region objects by converting the region index into EMF region data and
 * painting it with the style from settings.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.MetaFileRecords.Records;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PaintRegionHandler : WmfObjectHandler
{
	public PaintRegionHandler()
	{
	}

	public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
	{
		WmfPaintRegion paintRegion = (object)wmfObject as WmfPaintRegion;
		// Any other object type raises an ArgumentException naming this handler's type and the
		// received one.
		if (!((object)wmfObject is WmfPaintRegion))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		EmfRegionData regionData = RegionConverter3.ConvertToEmfRegion(paintRegion.RegionIndex, settings);
		settings.GetStyle().PaintRegion(regionData);
	}
}
