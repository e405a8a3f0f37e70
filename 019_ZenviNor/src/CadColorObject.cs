/*
 * Reads a DWG color object into a CadDbColor. ReadBody stores the handle as a string and reads the
 * extended data, the reactor count and a color record, then ReadTail collects object references as
 * reactors. ReadExtraData must run after ReadBody, because it walks those collected reactors and
 * resolves code-4 entries through the handle collection to set the soft owner. ReadCommonData
 * registers the color in the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadColorObject : DwgObjectReader
{
	private CadDbColor dbColor;

	protected List<HandleEntry> reactorObjects;

	private List<HandleEntry> reactorList;

	public CadColorObject(CadDbColor cadObject, AcDbObjectType acDBObjectType, DimensionData owner)
		: base(cadObject, acDBObjectType, owner)
	{
		SetDbColor(cadObject);
		SetReactorList(new List<HandleEntry>());
	}

	protected CadDbColor GetDbColor()
	{
		return dbColor;
	}

	protected void SetDbColor(CadDbColor value)
	{
		dbColor = value;
	}

	public CadDbColor GetColor2()
	{
		return GetDbColor();
	}

	public override void ReadBody()
	{
		long handle = GetHandle2();
		GetDbColor().ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(GetDbColor().XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		GetDbColor().Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		// The color record fills three fields. The third joins the record's description and name
		// with a separator taken from a resource lookup.
		ExtendedRecord4 colorRecord = ReadCmColor();
		GetDbColor().gjzf = colorRecord.GetFlags();
		GetDbColor().gjzg = colorRecord.GetExtraIndex();
		GetDbColor().gjzh = colorRecord.GetDescription() + ResourceStrings2.GetString(-923331288) + colorRecord.GetName();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection handles)
	{
		foreach (HandleEntry item in GetReactorList())
		{
			if (item.GetCode() != 4)
			{
				continue;
			}
			DwgObjectReader ownerReader = handles.FindByHandle(item.GetHandle());
			// The soft owner is written only while IsSoftOwnerSet is false, and a handle that does
			// not resolve is skipped.
			if (ownerReader != null && !GetDbColor().IsSoftOwnerSet)
			{
				GetDbColor().SoftOwner = ownerReader.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}

	public override void ReadCommonData(CadDocument2 p0)
	{
		p0.GetObjectTable().Add(GetDbColor());
	}

	protected List<HandleEntry> GetReactorList()
	{
		return reactorList;
	}

	protected void SetReactorList(List<HandleEntry> value)
	{
		reactorList = value;
	}

	protected override void ReadTail()
	{
		// References are read until the position comes within 24 of the stream's czfd() value, and
		// those last 24 are left unread.
		int num = 24;
		while (GetPosition() < GetStream().czfd() - num)
		{
			GetReactorList().Add(ReadObjectRef());
		}
	}
}
