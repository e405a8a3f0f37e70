/*
 * Reads and writes an underlay definition: handle, extended data, reactor count, two flags, path
 * and name, and then trailing object references. ReadExtraData turns those references into a soft
 * owner and reactors. Process writes empty extended data, a reactor count of 0 and no reference
 * entries. ReadCommonData registers the definition in the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class UnderlayObject : DwgObjectReader
{
	private List<HandleEntry> entries;

	internal CadUnderlayDefinition underlayDefinition = new CadUnderlayDefinition();

	public UnderlayObject(CadUnderlayDefinition entity, AcDbObjectType t, DimensionData parentHandler)
		: base(entity, t, parentHandler)
	{
		underlayDefinition = entity;
		SetEntries(new List<HandleEntry>());
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	public override void ReadBody()
	{
		underlayDefinition.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(underlayDefinition.XdataContainer);
		GetHelpReader().ReadPreamble();
		underlayDefinition.Numreactors = ReadInt();
		GetHelpReader().ReadXDictionaryFlag();
		GetHelpReader().ReadBinaryDataFlag();
		underlayDefinition.UnderlayPathAndFileName = ReadText();
		underlayDefinition.UnderlayName = ReadText();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection dwg)
	{
		foreach (HandleEntry item in GetEntries())
		{
			long handle = ComputeRelativeHandle(item);
			// The first entry processed while no soft owner is set becomes the owner, resolved
			// relative to this handle.
			if (!underlayDefinition.IsSoftOwnerSet)
			{
				underlayDefinition.SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
				continue;
			}
			if (item.GetCode() == 4)
			{
				// Reactors keep the entry's raw handle, not a relative one.
				underlayDefinition.Reactors.Add(item.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
			}
		}
	}

	public override void Process(BitWriter5 chainable)
	{
		reader.WriteXData(new CadXdataContainer());
		GetHelpWriter().WritePreamble(0);
		reader.WriteInteger(0);
		GetHelpWriter().WriteXDictionaryFlag(false);
		GetHelpWriter().WriteBinaryDataFlag(false);
		WriteText(underlayDefinition.UnderlayPathAndFileName);
		WriteText(underlayDefinition.UnderlayName);
	}

	public override void ReadCommonData(CadDocument2 dirtyReporter)
	{
		dirtyReporter.GetObjectTable().Add((CadBaseObject)underlayDefinition);
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	protected override void ReadTail()
	{
		// Reads references until the position is within 24 of the stream length; a shorter stream
		// yields none.
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			GetEntries().Add(ReadObjectRef());
		}
	}
}
