/*
 * Reads a torus history object from a drawing stream into a CadAcshTorusClass and links it to
 * other objects. ReadBody fills the handle, extended data, reactor count, evaluation-expression
 * fields, history node and both radii. ReadTail then collects object references until 24 units
 * before the stream end. ReadExtraData later resolves those references against the object
 * collection, and ReadCommonData adds the torus to the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadAcshTorusObject : DwgObjectReader {
	private readonly CadAcshTorusClass torus;

	private List<HandleEntry> entries;

	public CadAcshTorusObject(CadAcshTorusClass torus, AcDbObjectType objType, DimensionData dxfWriter)
		: base(torus, objType, dxfWriter)
	{
		this.torus = torus;
		SetEntries(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		long handle = GetHandle2();
		torus.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(torus.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		torus.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		torus.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		torus.EvalExprParentId = ReadInt();
		torus.EvalExprMajor = ReadInt();
		torus.EvalExprMinor = ReadInt();
		torus.EvalExprValueCode = ReadShort();
		torus.EvalExprNodeId = ReadInt();
		torus.HistoryNode.Major = ReadInt();
		torus.HistoryNode.Minor = ReadInt();
		// Exactly 16 doubles are read and appended in stream order to TransformMatrix.
		for (int i = 0; i < 16; i++)
		{
			torus.HistoryNode.TransformMatrix.Add(ReadDoubleField());
		}
		torus.HistoryNode.ColorId = ReadColorIndex();
		torus.HistoryNode.StepId = ReadInt();
		torus.Major = ReadInt();
		torus.Minor = ReadInt();
		torus.MajorRadius = ReadDoubleField();
		torus.MinorRadius = ReadDoubleField();
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection provider)
	{
		// Each reference is turned into a handle by ComputeRelativeHandle; references that resolve
		// to no object are skipped.
		foreach (HandleEntry item in GetEntries())
		{
			long objId = ComputeRelativeHandle(item);
			DwgObjectReader target = provider.FindByHandle(objId);
			if (target == null)
			{
				continue;
			}
			// A material target fills MaterialHandle, and the loop moves on without touching
			// SoftOwner.
			if (target is MaterialWriter)
			{
				long num = target.GetHandle2();
				torus.HistoryNode.MaterialHandle = num.ToString(ResourceStrings2.GetString(-923316904));
				continue;
			}
			// A non-material target writes SoftOwner only while IsSoftOwnerSet reports false.
			if (!torus.IsSoftOwnerSet)
			{
				long num = target.GetHandle2();
				torus.SoftOwner = num.ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}

	public override void ReadCommonData(CadDocument2 sender)
	{
		sender.GetObjectTable().Add(torus);
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	protected override void ReadTail()
	{
		// References are read while the position is below czfd minus 24, so the last 24 units are
		// never read as references.
		while (GetPosition() < GetStream().czfd() - 24L)
		{
			GetEntries().Add(ReadObjectRef());
		}
	}
}
