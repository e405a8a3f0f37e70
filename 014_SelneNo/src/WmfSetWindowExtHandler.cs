/*
 * Reads and writes the single point of a set-window-extent WMF record. ProcessRecord fills the
 * object's Point with ReadPointYX, and SelectObjectHandle writes it back with WriteSizePoint.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetWindowExtHandler : WmfRecordHandler
{
	public WmfSetWindowExtHandler()
	{
	}

	/// <summary>
	/// Both methods throw ArgumentException, naming both types, when given any other WmfObject
	/// type.
	/// </summary>
	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		var wmfSetWindowExt = wmfObject as WmfSetWindowExt;
		if (!(wmfObject is WmfSetWindowExt))
		{
			throw new ArgumentException(GetType().Name + " does not support specified object " + wmfObject.GetType().Name);
		}
		wmfSetWindowExt.Point = reader.ReadPointYX();
	}

	public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		var wmfSetWindowExt = wmfObject as WmfSetWindowExt;
		if (wmfSetWindowExt == null)
		{
			throw new ArgumentException(GetType().Name + " does not support specified object " + wmfObject.GetType().Name);
		}
		writer.WriteSizePoint(wmfSetWindowExt.Point);
	}
}
