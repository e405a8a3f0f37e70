/*
 * Reads a pyramid object into a CadAcshPyramidClass and links it once all objects are loaded.
 * ReadBody fills the fields in stream order and ends in ReadTail, which gathers object references.
 * ReadExtraData later resolves those references, and ReadCommonData adds the pyramid to the
 * document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PyramidClassHandler : DwgObjectReader {
	
	private readonly CadAcshPyramidClass pyramid;
	
	/// <summary>
	/// Filled by ReadTail and consumed by ReadExtraData, so ReadBody must run before ReadExtraData.
	/// </summary>
	private List<HandleEntry> entries;
	
	public PyramidClassHandler(CadAcshPyramidClass pyramidClass,AcDbObjectType objectType,DimensionData data) : base(pyramidClass,objectType,data) {
		pyramid = pyramidClass;
		SetEntries(new List<HandleEntry>());
	}
	
	public override void ReadBody() {
		CadAcshPyramidClass target = pyramid;
		long handle = GetHandle2();
		// Every handle in this class is formatted with the same format string taken from
		// ResourceStrings2.
		target.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(pyramid.XdataContainer);
		GetHelpReader().ReadReactorFields();
		pyramid.Numreactors = ReadInt();
		GetHelpReader().ReadXDictionaryFlag();
		pyramid.StorageFlag = GetHelpReader().ReadStorageFlag();
		pyramid.EvalExprParentId = ReadInt();
		pyramid.EvalExprMajor = ReadInt();
		pyramid.EvalExprMinor = ReadInt();
		pyramid.EvalExprValueCode = ReadShort();
		pyramid.EvalExprNodeId = ReadInt();
		pyramid.HistoryNode.Major = ReadInt();
		pyramid.HistoryNode.Minor = ReadInt();
		// Sixteen doubles are appended, not assigned, so reading the same object twice lengthens
		// the list.
		for (int i = 0; i < 16; i += 1) {
			pyramid.HistoryNode.TransformMatrix.Add(ReadDoubleField());
		}
		pyramid.HistoryNode.ColorId = ReadColorIndex();
		pyramid.HistoryNode.StepId = ReadInt();
		pyramid.Major = ReadInt();
		pyramid.Minor = ReadInt();
		pyramid.Height = ReadDoubleField();
		pyramid.Sides = ReadInt();
		pyramid.Radius = ReadDoubleField();
		pyramid.TopRadius = ReadDoubleField();
		ReadTail();
	}
	
	
	public override void ReadExtraData(EntityCollection objects) {
		foreach (HandleEntry entry in GetEntries()) {
			long handle = ComputeRelativeHandle(entry);
			DwgObjectReader found = objects.FindByHandle(handle);
			// Handles that match no loaded object are skipped.
			if (found == null) {
				continue;
			}
			// A reference that resolves to a MaterialWriter sets the history node's material
			// handle and never the soft owner.
			if (found is MaterialWriter) {
				CadAcshHistoryNode historyNode = pyramid.HistoryNode;
				long materialHandle = found.GetHandle2();
				historyNode.MaterialHandle = materialHandle.ToString(ResourceStrings2.GetString(-923316904));
				continue;
			}
			// IsSoftOwnerSet is checked for each remaining reference, so any non-material match
			// can write SoftOwner while that check reports false.
			if (!pyramid.IsSoftOwnerSet) {
				CadAcshPyramidClass owner = pyramid;
				long ownerHandle = found.GetHandle2();
				owner.SoftOwner = ownerHandle.ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}
	
	
	public override void ReadCommonData(CadDocument2 document) {
		CadObjectList objects = document.GetObjectTable();
		objects.Add(pyramid);
	}
	
	
	protected  List<HandleEntry> GetEntries() {
		return entries;
	}
	
	
	protected  void SetEntries(List<HandleEntry> value) {
		entries = value;
	}
	
	
	protected override void ReadTail() {
		// References are read until the position comes within 24 of the stream length, so that
		// last stretch is not read here.
		while (GetPosition() < GetStream().GetLength() - 24L) {
			GetEntries().Add(ReadObjectRef());
		}
	}
}
