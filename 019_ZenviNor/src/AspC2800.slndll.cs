/*
 * Writes an association subentity manager: Close writes the xdata, the reactor count, fixed flags,
 * the list values and a flag, then OnInitialize writes the collected handle entries.
 * CollectReferences must run before Close for any handles to be written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PersSubentManagerObject2 : CadObjectRecord3
{
	private readonly CadAcDbAssocPersSubentManager manager;

	private List<HandleEntry> entries;

	public PersSubentManagerObject2(BitWriter5 buffer, CadAcDbAssocPersSubentManager manager, DimensionData data)
		: base(AcDbObjectType.ACDBASSOCPERSSUBENTMANAGER, data)
	{
		SetBuffer(buffer);
		this.manager = manager;
		SetEntries(new List<HandleEntry>());
	}

	public override void Close()
	{
		WriteXData(manager.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(manager.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		// One integer is written per list item, with no count in this loop.
		foreach (int item in manager.Attribute90List)
		{
			WriteInteger(item);
		}
		bool? attribute = manager.Attribute290;
		// A null Attribute290 is written as false.
		WriteFlag(attribute.HasValue && attribute == true);
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		if (!string.IsNullOrEmpty(manager.SoftOwner))
		{
			// SoftOwner is parsed as hexadecimal, and a non-hex string throws a FormatException.
			long handle = Convert.ToInt64(manager.SoftOwner, 16);
			HandleEntry entry = new HandleEntry();
			entry.SetCode(4);
			entry.SetIndex(CountSignificantBytes(handle));
			entry.SetHandle(handle);
			GetEntries().Add(entry);
			// With reactors present, the same entry object is added a second time.
			if (manager.Numreactors > 0)
			{
				GetEntries().Add(entry);
			}
		}
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	/// <summary>
	/// Entries are written in the order they were added.
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetEntries())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}
