/*
 * Writes an ACSH torus class object to DWG. Close emits xdata, reactor and dictionary flags, and
 * the evaluation-expression fields. It then writes the history node (ids, every transform matrix
 * value, colour, step) and the torus ids and radii, and ends with OnInitialize, which writes the
 * handle list. CollectReferences fills that list, so it must run before Close or no handles are
 * written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class TorusClassObject : CadObjectRecord3
{
	private readonly CadAcshTorusClass torusClass;

	private List<HandleEntry> items;

	public TorusClassObject(BitWriter5 A_0, CadAcshTorusClass A_1, DimensionData A_2)
		: base(AcDbObjectType.ACSH_TORUS_CLASS, A_2)
	{
		SetBuffer(A_0);
		torusClass = A_1;
		SetItems(new List<HandleEntry>());
	}

	public override void Close()
	{
		WriteXData(torusClass.XdataContainer);
		// The object reader is given a reactor count of zero, while the class's own Numreactors is
		// written as a plain integer.
		GetObjectReader().AddReactorsCount(0);
		WriteInteger(torusClass.Numreactors);
		GetObjectReader().AddXDictionnary(true);
		GetObjectReader().AddStorageFlag(torusClass.StorageFlag);
		WriteInteger(torusClass.EvalExprParentId);
		WriteInteger(torusClass.EvalExprMajor);
		WriteInteger(torusClass.EvalExprMinor);
		WriteSmallInt(torusClass.EvalExprValueCode);
		WriteInteger(torusClass.EvalExprNodeId);
		WriteInteger(torusClass.HistoryNode.Major);
		WriteInteger(torusClass.HistoryNode.Minor);
		double[] transformMatrix = torusClass.HistoryNode.TransformMatrix;
		foreach (double value in transformMatrix)
		{
			WriteDouble(value);
		}
		WriteColor(torusClass.HistoryNode.ColorId);
		WriteInteger(torusClass.HistoryNode.StepId);
		WriteInteger(torusClass.Major);
		WriteInteger(torusClass.Minor);
		WriteDouble(torusClass.MajorRadius);
		WriteDouble(torusClass.MinorRadius);
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 A_0)
	{
		if (!string.IsNullOrEmpty(torusClass.SoftOwner))
		{
			// Handles are stored as hex strings, so "1A" parses to 26.
			long num = Convert.ToInt64(torusClass.SoftOwner, 16);
			CadObjectRecord3 ownerRecord = A_0.Find(num);
			// If no record with that handle is found, no owner entry is added.
			if (ownerRecord != null)
			{
				HandleEntry handleEntry = new HandleEntry();
				GetItems().Add(handleEntry);
				// With this record at 100, an owner at 101 gives code 6 and one at 99 gives code
				// 8. Any other position, such as 40, gives code 5 with the full handle and its
				// significant-byte count.
				if (GetStartPosition() - ownerRecord.GetStartPosition() + 1L == 0L)
				{
					handleEntry.SetCode(6);
				}
				else if (GetStartPosition() - ownerRecord.GetStartPosition() - 1L == 0L)
				{
					handleEntry.SetCode(8);
				}
				else
				{
					handleEntry.SetCode(5);
					handleEntry.SetIndex(CountSignificantBytes(num));
					handleEntry.SetHandle(num);
				}
			}
		}
		if (!string.IsNullOrEmpty(torusClass.HistoryNode.MaterialHandle))
		{
			// The material handle is always an absolute code-5 entry with no neighbour check,
			// added after any owner entry.
			long handleCode = Convert.ToInt64(torusClass.HistoryNode.MaterialHandle, 16);
			HandleEntry handleEntry2 = new HandleEntry();
			handleEntry2.SetCode(5);
			handleEntry2.SetIndex(CountSignificantBytes(handleCode));
			handleEntry2.SetHandle(handleCode);
			HandleEntry item = handleEntry2;
			GetItems().Add(item);
		}
	}

	protected List<HandleEntry> GetItems()
	{
		return items;
	}

	protected void SetItems(List<HandleEntry> A_0)
	{
		items = A_0;
	}

	protected override void OnInitialize()
	{
		// Entries are written in insertion order: the owner first, then the material.
		foreach (HandleEntry item in GetItems())
		{
			WriteHandleReference(item);
		}
	}
}
