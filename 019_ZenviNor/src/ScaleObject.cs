/*
 * Reads a scale object from a DWG stream into a CadScale, then resolves its soft owner and
 * registers it in the document's object table. ReadBody reads the header fields and the scale
 * values in stream order and ends with ReadTail, which collects object references. ReadExtraData
 * later matches those references against the loaded objects.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ScaleObject : DwgObjectReader
{
	protected CadScale scale;

	private List<HandleEntry> entries;

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> list)
	{
		entries = list;
	}

	public ScaleObject(CadScale dimension1, AcDbObjectType objectType, DimensionData file)
		: base(dimension1, objectType, file)
	{
		scale = dimension1;
		SetEntries(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		// The handle is stored as hex text via the X2 format.
		scale.ObjectHandle = GetHandle2().ToString("X2");
		ReadExtendedData(scale.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		scale.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		scale.UnitsCode = ReadShort();
		scale.ScaleName = ReadText();
		scale.PaperUnitsValue = ReadDoubleField();
		scale.DrawingUnitsValue = ReadDoubleField();
		scale.IsCurrentFlag = ReadBit();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection objects)
	{
		foreach (HandleEntry item in GetEntries())
		{
			// Only code 4 references are used; if several resolve, the last one sets SoftOwner.
			if (item.GetCode() != 4)
			{
				continue;
			}
			if (objects.FindByHandle(item.GetHandle()) is DwgObjectReader reader)
			{
				scale.SoftOwner = reader.GetHandle2().ToString("X2");
			}
		}
	}

	public override void ReadCommonData(CadDocument2 file)
	{
		file.GetObjectTable().Add(scale);
	}

	protected override void ReadTail()
	{
		// Reads references until the position comes within 24 of the value czfd() returns.
		while (GetPosition() < GetStream().czfd() - 24)
		{
			GetEntries().Add(ReadObjectRef());
		}
	}
}
