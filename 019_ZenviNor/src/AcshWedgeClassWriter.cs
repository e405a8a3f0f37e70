/*
 * Reads a wedge history object from a binary object stream into a CadAcshWedgeClass and registers
 * it with the document. ReadBody reads the fields in a fixed order and ends with ReadTail, which
 * collects object references into handleRefs. ReadExtraData later resolves those references
 * against the loaded entities, so it only finds references after ReadBody has run. ReadCommonData
 * adds the wedge to the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class AcshWedgeClassWriter : DwgObjectReader
{
	private readonly CadAcshWedgeClass wedge;

	/// <summary>
	/// Starts empty in the constructor, is filled by ReadTail and is consumed by ReadExtraData.
	/// </summary>
	private List<HandleEntry> handleRefs;

	public AcshWedgeClassWriter(CadAcshWedgeClass wedge, AcDbObjectType objectType, DimensionData data)
		: base(wedge, objectType, data)
	{
		this.wedge = wedge;
		SetHandleRefs(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		long num = GetHandle2();
		// Handles are stored as uppercase hex with no prefix, so 255 becomes "FF".
		wedge.ObjectHandle = num.ToString("X");
		ReadExtendedData(wedge.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		wedge.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		wedge.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		wedge.EvalExprParentId = ReadInt();
		wedge.EvalExprMajor = ReadInt();
		wedge.EvalExprMinor = ReadInt();
		wedge.EvalExprValueCode = ReadShort();
		wedge.EvalExprNodeId = ReadInt();
		wedge.HistoryNode.Major = ReadInt();
		wedge.HistoryNode.Minor = ReadInt();
		// The history node transform is sixteen doubles read in sequence and appended to the
		// existing list.
		for (int i = 0; i < 16; i++)
		{
			wedge.HistoryNode.TransformMatrix.Add(ReadDoubleField());
		}
		wedge.HistoryNode.ColorId = ReadColorIndex();
		wedge.HistoryNode.StepId = ReadInt();
		wedge.Major = ReadInt();
		wedge.Minor = ReadInt();
		wedge.Length = ReadDoubleField();
		wedge.Width = ReadDoubleField();
		wedge.Height = ReadDoubleField();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		foreach (HandleEntry item in GetHandleRefs())
		{
			long handle = ComputeRelativeHandle(item);
			DwgObjectReader reader = entities.FindByHandle(handle);
			// A handle with no matching entity is skipped.
			if (reader == null)
			{
				continue;
			}
			if (reader is MaterialWriter)
			{
				CadAcshHistoryNode historyNode = wedge.HistoryNode;
				long num = reader.GetHandle2();
				historyNode.MaterialHandle = num.ToString("X");
				continue;
			}
			// A resolved reference that is not a MaterialWriter fills SoftOwner, but only while
			// IsSoftOwnerSet is false.
			if (!wedge.IsSoftOwnerSet)
			{
				CadAcshWedgeClass cadAcshWedgeClass = wedge;
				long num = reader.GetHandle2();
				cadAcshWedgeClass.SoftOwner = num.ToString("X");
			}
		}
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetObjectTable().Add(wedge);
	}

	protected List<HandleEntry> GetHandleRefs()
	{
		return handleRefs;
	}

	protected void SetHandleRefs(List<HandleEntry> value)
	{
		handleRefs = value;
	}

	protected override void ReadTail()
	{
		// Every reference that starts before the point 24 units short of the value czfd returns is
		// taken as a handle reference, and the rest of the stream is left unread.
		while (GetPosition() < GetStream().czfd() - 24)
		{
			GetHandleRefs().Add(ReadObjectRef());
		}
	}
}
