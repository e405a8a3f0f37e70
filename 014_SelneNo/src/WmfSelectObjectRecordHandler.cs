/*
 * Handles a WMF record by giving the target graphic object a fresh index from the reader's
 * AllocateHandle; any object that is not a WmfGraphicObject causes an ArgumentException.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal class WmfSelectObjectRecordHandler : WmfRecordHandler
{
	public WmfSelectObjectRecordHandler()
	{
	}

	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		WmfGraphicObject graphicObject = wmfObject as WmfGraphicObject;
		if (graphicObject == null)
		{
			throw new ArgumentException(GetType().Name + " expected but found " + wmfObject.GetType().Name);
		}
		graphicObject.Index = reader.AllocateHandle();
	}
}
