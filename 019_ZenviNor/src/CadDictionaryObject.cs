/*
 * Reads and writes a dictionary object, keeping its entry names and handle references. ReadBody
 * reads the handle, extended data, reactor count and an entry count, then that many names;
 * ReadTail gathers object references until 24 units before the stream end. ReadExtraData
 * interprets those references by code, and Process writes the data back in matching order, ending
 * with the stored references. The empty virtual hooks let subclasses insert extra fields at fixed
 * points on both sides.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadDictionaryObject : DwgObjectReader {
	protected CadDictionary dictionary;

	/// <summary>
	/// Filled by ReadTail and consumed by both ReadExtraData and WriteFields, so Process after
	/// ReadBody writes the same references back.
	/// </summary>
	internal List<HandleEntry> entries;

	public CadDictionaryObject(CadDictionary dictionary, AcDbObjectType objType, DimensionData dxfWriter)
		: base(dictionary, objType, dxfWriter)
	{
		this.dictionary = dictionary;
		entries = new List<HandleEntry>();
	}

	public CadDictionary GetDictionary()
	{
		return dictionary;
	}

	public override void ReadCommonData(CadDocument2 sender)
	{
		sender.GetObjectTable().Add(dictionary);
	}

	public override void ReadBody()
	{
		long handle = GetHandle2();
		dictionary.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(dictionary.XdataContainer);
		WriteReactorFields();
		dictionary.Numreactors = ReadInt();
		WriteOwnerFields();
		GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		// This count decides how many names are read after the storage and trailing hooks; zero
		// reads none.
		int num2 = ReadInt();
		WriteStorageFields();
		WriteTrailingFields();
		for (int i = 0; i < num2; i++)
		{
			dictionary.EntryNames.Add(ReadText());
		}
		ReadTail();
	}

	public override void Process(BitWriter5 writer)
	{
		reader.WriteXData(GetDictionary().XdataContainer);
		WriteHeaderFields();
		// The reactor count is written as 0 whatever Numreactors held.
		reader.WriteInteger(0);
		WriteCommonFields();
		GetHelpWriter().__ne7c4a80647f50e22ac669485(false);
		int num = GetDictionary().EntryNames.Count;
		// The count written equals EntryNames.Count, so reading it back reads exactly that many
		// names.
		reader.WriteInteger(num);
		WriteEntryCount();
		WriteSoftOwnerFields();
		foreach (string text in GetDictionary().EntryNames)
		{
			WriteText(text);
		}
		WriteFields(writer);
	}

	protected virtual void WriteReactorFields()
	{
	}

	protected virtual void WriteOwnerFields()
	{
	}

	protected virtual void WriteTrailingFields()
	{
	}

	protected virtual void WriteStorageFields()
	{
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	protected virtual void WriteHeaderFields()
	{
	}

	protected virtual void WriteCommonFields()
	{
	}

	protected virtual void WriteSoftOwnerFields()
	{
	}

	protected virtual void WriteEntryCount()
	{
	}

	internal override void WriteText(string itemName)
	{
		WriteLabel(itemName);
	}

	protected override void ReadTail()
	{
		int num = 24;
		while (GetPosition() < GetStream().czfd() - num)
		{
			entries.Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		foreach (HandleEntry item in entries)
		{
			reader.__n93c0563273cdad678246dfe8(item);
		}
	}

	public override void ReadExtraData(EntityCollection provider)
	{
		foreach (HandleEntry item in entries)
		{
			// Code 2 stores the handle unchanged as an entry owner. A matching DictionaryVarObject
			// child adds its value to ChildObjects and is marked disabled.
			if (item.GetCode() == 2)
			{
				long objId = item.GetHandle();
				dictionary.EntrySoftOwners.Add(new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad360, objId.ToString(ResourceStrings2.GetString(-923316904))));
				DictionaryVarObject child = provider.FindByHandle(item.GetHandle()) as DictionaryVarObject;
				if (child != null)
				{
					dictionary.ChildObjects.Add(child.GetDictionaryVar());
					child.SetEnabled(false);
				}
			}
			// Code 4 always overwrites SoftOwner, even one derived earlier in the loop. Codes 12,
			// 8 and 10 only fill it while it is still empty.
			if (item.GetCode() == 4)
			{
				long objId2 = item.GetHandle();
				dictionary.SoftOwner = objId2.ToString(ResourceStrings2.GetString(-923316904));
			}
			if (item.GetCode() == 12 && string.IsNullOrEmpty(dictionary.SoftOwner))
			{
				// Example: own handle 80 and entry handle 3 give 77 for code 12, 79 for code 8 and
				// 83 for code 10.
				long num3 = GetHandle2() - item.GetHandle();
				dictionary.SoftOwner = num3.ToString(ResourceStrings2.GetString(-923316904));
			}
			if (item.GetCode() == 8 && string.IsNullOrEmpty(dictionary.SoftOwner))
			{
				long num4 = GetHandle2() - 1L;
				dictionary.SoftOwner = num4.ToString(ResourceStrings2.GetString(-923316904));
			}
			if (item.GetCode() == 10 && string.IsNullOrEmpty(dictionary.SoftOwner))
			{
				long num5 = GetHandle2() + item.GetHandle();
				dictionary.SoftOwner = num5.ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}
}
