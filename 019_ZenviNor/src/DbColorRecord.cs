/*
 * Writes a DBCOLOR object record to the buffer given at construction. CollectReferences must run
 * before Close: it fills the reactor list from the soft owner handle. Close then writes the common
 * header fields and the color, and calls OnInitialize to emit those collected handle entries.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DbColorRecord : CadObjectRecord3
{
	private readonly CadDbColor color;

	private List<HandleEntry> reactors;

	public DbColorRecord(BitWriter5 writer, CadDbColor color, DimensionData document)
		: base(AcDbObjectType.DBCOLOR, document)
	{
		SetBuffer(writer);
		this.color = color;
		SetReactors(new List<HandleEntry>());
	}

	public override void Close()
	{
		WriteXData(color.XdataContainer);
		GetObjectReader().WriteHeaderValue(0);
		WriteInteger(color.Numreactors);
		GetObjectReader().WriteXDictionaryMissing(true);
		GetObjectReader().WriteBinaryDataFlag(false);
		// A missing color value is written as 0.
		int value = color.ColorValue.GetValueOrDefault();
		// A name such as "Book$Entry" gives book "Book" and name "Entry"; any other number of
		// parts leaves both empty.
		string[] array = color.ColorName.Split('$');
		string name = string.Empty;
		string book = string.Empty;
		if (array.Length == 2)
		{
			book = array[0];
			name = array[1];
		}
		WriteColorDetailed(value, name, book);
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		if (!string.IsNullOrEmpty(color.SoftOwner))
		{
			// The soft owner is parsed as hexadecimal, so "1A" gives handle 26.
			long num = Convert.ToInt64(color.SoftOwner, 16);
			HandleEntry entry = new HandleEntry();
			entry.SetCode(4);
			entry.SetIndex(CountSignificantBytes(num));
			entry.SetHandle(num);
			HandleEntry item = entry;
			GetReactors().Add(item);
			// A positive reactor count adds the same entry a second time.
			if (color.Numreactors > 0)
			{
				GetReactors().Add(item);
			}
		}
	}

	protected List<HandleEntry> GetReactors()
	{
		return reactors;
	}

	protected void SetReactors(List<HandleEntry> value)
	{
		reactors = value;
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry reactor in GetReactors())
		{
			WriteHandleEntry(reactor);
		}
	}

	public override void WriteString(string text)
	{
		WriteStringField(text);
	}
}
