/*
 * Reads a cone class object from a bit stream and later links it to other objects by handle.
 * ReadBody fills the fields in a fixed stream order. ReadTail then collects object references into
 * the reactors list until 24 bits remain. ReadExtraData resolves those references against the
 * loaded entities: a MaterialWriter sets the history node's material handle, and any other object
 * found sets the soft owner while IsSoftOwnerSet is false. ReadCommonData adds the object to the
 * document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ConeClassObject : DwgObjectReader
{
	private readonly CadAcshConeClass coneClass;

	private List<HandleEntry> reactors;

	public ConeClassObject(CadAcshConeClass cone, AcDbObjectType objectType, DimensionData data)
		: base(cone, objectType, data)
	{
		coneClass = cone;
		SetReactors(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		coneClass.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(coneClass.XdataContainer);
		GetHelpReader().OnBeforeWrite();
		coneClass.Numreactors = ReadInt();
		GetHelpReader().ReadXDictionaryFlag();
		coneClass.StorageFlag = GetHelpReader().ReadStorageFlag();
		coneClass.EvalExprParentId = ReadInt();
		coneClass.EvalExprMajor = ReadInt();
		coneClass.EvalExprMinor = ReadInt();
		coneClass.EvalExprValueCode = ReadShort();
		coneClass.EvalExprNodeId = ReadInt();
		coneClass.HistoryNode.Major = ReadInt();
		coneClass.HistoryNode.Minor = ReadInt();
		// The transform matrix takes exactly 16 doubles from the stream, and they are appended to
		// the list.
		for (int i = 0; i < 16; i++)
		{
			coneClass.HistoryNode.TransformMatrix.Add(ReadDoubleField());
		}
		coneClass.HistoryNode.ColorId = ReadColorIndex();
		coneClass.HistoryNode.StepId = ReadInt();
		coneClass.Major = ReadInt();
		coneClass.Minor = ReadInt();
		coneClass.Height = ReadDoubleField();
		coneClass.MajorRadius = ReadDoubleField();
		coneClass.MinorRadius = ReadDoubleField();
		coneClass.Radius = ReadDoubleField();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		foreach (HandleEntry item in GetReactors())
		{
			// Each reactor entry is turned into an absolute handle before the lookup, and handles
			// that match no entity are skipped.
			long handle = ComputeRelativeHandle(item);
			DwgObjectReader reference = entities.FindByHandle(handle);
			if (reference != null)
			{
				if (reference is MaterialWriter)
				{
					coneClass.HistoryNode.MaterialHandle = reference.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				}
				else if (!coneClass.IsSoftOwnerSet)
				{
					coneClass.SoftOwner = reference.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				}
			}
		}
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetObjectTable().Add(coneClass);
	}

	protected List<HandleEntry> GetReactors()
	{
		return reactors;
	}

	protected void SetReactors(List<HandleEntry> value)
	{
		reactors = value;
	}

	protected override void ReadTail()
	{
		// The loop stops 24 bits before the end of the stream, so those trailing bits are never
		// read as references.
		while (GetPosition() < GetStream().GetBitLength() - 24)
		{
			GetReactors().Add(ReadObjectRef());
		}
	}
}
