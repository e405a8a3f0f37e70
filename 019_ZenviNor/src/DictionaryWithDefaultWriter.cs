/*
 * Writes a DICTIONARYWDFLT object from a CadDictionaryWithDefault into a bit buffer.
 * CollectReferences turns the dictionary's soft owner, reactor count and per-entry soft owners
 * into HandleEntry records. Close writes the body fields and then writes those records through
 * OnInitialize, so references must be collected before Close for their handles to appear.
 * Subclasses add extra fields through four empty hooks that Close calls at fixed points.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DictionaryWithDefaultWriter : CadObjectRecord3
{
	private CadDictionaryWithDefault _cadDictionaryWithDefault;

	internal List<HandleEntry> Records;

	public DictionaryWithDefaultWriter(BitWriter5 buffer, CadDictionaryWithDefault cadDictionaryWithDefault, DimensionData data) : base(AcDbObjectType.DICTIONARYWDFLT, data)
	{
		SetBuffer(buffer);
		SetDictionary(cadDictionaryWithDefault);
		Records = new List<HandleEntry>();
	}

	public CadDictionaryWithDefault GetDictionary()
	{
		return _cadDictionaryWithDefault;
	}

	protected void SetDictionary(CadDictionaryWithDefault cadDictionaryWithDefault)
	{
		_cadDictionaryWithDefault = cadDictionaryWithDefault;
	}

	public override void Close()
	{
		WriteXData(GetDictionary().XdataContainer);
		WriteHeaderFields();
		WriteInteger(GetDictionary().Numreactors);
		WriteStatusFlags();
		GetObjectReader().SetFlag(false);
		int count = GetDictionary().EntryNames.Count;
		WriteInteger(count);
		WriteCountFields();
		WriteNameIndex();
		foreach (string entryName in GetDictionary().EntryNames)
		{
			WriteString(entryName);
		}
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		if (!string.IsNullOrEmpty(GetDictionary().SoftOwner))
		{
			// SoftOwner is parsed as hex; a non-hex string makes Convert.ToInt64 throw
			// FormatException.
			long ownerHandle = Convert.ToInt64(GetDictionary().SoftOwner, 16);
			long offset = GetStartPosition() - ownerHandle;
			// The owner is encoded relative to the start position. With start 0x20, owner 0x1F
			// gives offset 1 (code 8, handle 0), owner 0x10 gives 16 (code 12 with 16), and owner
			// 0x30 gives -16, which falls to code 4 with the absolute handle.
			if (offset == 1L)
			{
				HandleEntry entry = new HandleEntry();
				entry.SetCode(8);
				entry.SetIndex(0);
				entry.SetHandle(0L);
				Records.Add(entry);
			}
			else if (offset > 1L)
			{
				HandleEntry entry = new HandleEntry();
				entry.SetCode(12);
				entry.SetIndex(CountSignificantBytes(offset));
				entry.SetHandle(offset);
				Records.Add(entry);
			}
			else
			{
				HandleEntry entry = new HandleEntry();
				entry.SetCode(4);
				entry.SetIndex(CountSignificantBytes(ownerHandle));
				entry.SetHandle(ownerHandle);
				Records.Add(entry);
			}
			// Any reactors add one more code-4 entry holding the owner handle, whatever their
			// number.
			if (GetDictionary().Numreactors > 0)
			{
				HandleEntry entry = new HandleEntry();
				entry.SetCode(4);
				entry.SetIndex(CountSignificantBytes(ownerHandle));
				entry.SetHandle(ownerHandle);
				Records.Add(entry);
			}
		}
		if (GetDictionary().EntrySoftOwners.Count > 0)
		{
			foreach (KeyValuePair<CadEntityAttribute, string> entrySoftOwner in GetDictionary().EntrySoftOwners)
			{
				// Each entry soft owner produces two entries, codes 2 and 5, carrying the same
				// handle.
				long num = Convert.ToInt64(entrySoftOwner.Value, 16);
				HandleEntry softEntry = new HandleEntry();
				softEntry.SetCode(2);
				softEntry.SetIndex(CountSignificantBytes(num));
				softEntry.SetHandle(num);
				Records.Add(softEntry);
				HandleEntry hardEntry = new HandleEntry();
				hardEntry.SetCode(5);
				hardEntry.SetIndex(CountSignificantBytes(num));
				hardEntry.SetHandle(num);
				Records.Add(hardEntry);
			}
		}
	}

	protected virtual void WriteHeaderFields()
	{
	}

	protected virtual void WriteStatusFlags()
	{
	}

	protected virtual void WriteCountFields()
	{
	}

	protected virtual void WriteNameIndex()
	{
	}

	public override void WriteString(string value)
	{
		WriteStringField(value);
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry record in Records)
		{
			WriteHandler(record);
		}
	}
}
