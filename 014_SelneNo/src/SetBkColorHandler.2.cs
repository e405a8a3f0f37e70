/*
 * Handles the WMF set-background-colour record. ProcessRecord fills the colour reference from the
 * reader, and SelectObjectHandle passes it to the writer's SetBkColor. Both throw
 * ArgumentException for any object that is not a WmfSetBkColor.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetBkColorHandler : WmfRecordHandler
{
	public SetBkColorHandler()
	{
	}

	public override void ProcessRecord(WmfObject attribute, BinaryStreamReader reader, WmfRecord outputRecord)
	{
		WmfSetBkColor val = attribute as WmfSetBkColor;
		if (!(attribute is WmfSetBkColor))
		{
			throw new ArgumentException(GetType().Name + " запускает неверный атрибут: " + attribute.GetType().Name);
		}
		val.ColorRef = reader.ReadColorRef();
	}

	public override void SelectObjectHandle(WmfObject attribute, WmfWriter writer)
	{
		WmfSetBkColor val = attribute as WmfSetBkColor;
		if (val == null)
		{
			throw new ArgumentException(GetType().Name + " запускает неверный атрибут: " + attribute.GetType().Name);
		}
		writer.SetBkColor(val.ColorRef);
	}
}
