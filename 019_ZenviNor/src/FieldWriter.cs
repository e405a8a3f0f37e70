/*
 * Writes a CadField object to the bit stream and collects the handles it refers to.
 * CollectReferences has to run before Close: it fills childHandles with the soft owner and with
 * each child field that exists in the item collection. Close ends by calling OnInitialize, which
 * writes those handles after the field data. The per-item data, epilogue and attribute writes are
 * virtual hooks with empty bodies here, so subclasses supply that output.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Field;

internal class FieldWriter : CadObjectRecord3
{
	private readonly CadField field;

	private List<HandleEntry> childHandles;

	public FieldWriter(BitWriter5 writer, CadField field, DimensionData data)
		: base(AcDbObjectType.FIELD, data)
	{
		SetBuffer(writer);
		this.field = field;
		SetChildHandles(new List<HandleEntry>());
	}

	public override void Close()
	{
		WriteXData(field.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(field.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		WriteString(field.EvaluatorId);
		WriteString(field.FieldCodeString);
		WriteInteger(field.ChildFieldsNumber);
		WriteInteger(field.ObjectIDsNumber);
		// A missing optional attribute is written as 0, so the field layout stays fixed.
		WriteInteger(field.Attribute91 ?? 0);
		WriteInteger(field.Attribute92 ?? 0);
		WriteInteger(field.Attribute94 ?? 0);
		WriteInteger(field.Attribute95 ?? 0);
		WriteInteger(field.Attribute96 ?? 0);
		WriteString(field.Attribute300);
		// The last CadFieldData entry is written first and without a key, so CadFieldData must not
		// be empty or the index throws.
		CadFieldData cadFieldData = field.CadFieldData[field.CadFieldData.Count - 1];
		WriteFieldDataItem(cadFieldData);
		WriteFieldValue(cadFieldData);
		WriteFieldDataEpilogue(cadFieldData);
		WriteString(field.FormatString);
		WriteInteger(field.FormatStringLength);
		WriteInteger(field.DataSetInTheField);
		// The keyed entries are the first DataSetInTheField items, so that count must not exceed
		// the list size. With two entries and a count of 2, the last entry is written twice, once
		// unkeyed and once keyed.
		for (int i = 0; i < field.DataSetInTheField; i++)
		{
			CadFieldData cadFieldData2 = field.CadFieldData[i];
			WriteString(cadFieldData2.FieldDataKeyString);
			WriteFieldDataItem(cadFieldData2);
			WriteFieldValue(cadFieldData2);
			WriteFieldDataEpilogue(cadFieldData2);
		}
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		if (!string.IsNullOrEmpty(field.SoftOwner))
		{
			// SoftOwner is hex text, so "1A" gives handle 26, stored with code 4.
			long num = Convert.ToInt64(field.SoftOwner, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			item.SetIndex(CountSignificantBytes(num));
			item.SetHandle(num);
			GetChildHandles().Add(item);
			// With at least one reactor, the same soft-owner entry is added a second time, so its
			// handle is written twice.
			if (field.Numreactors > 0)
			{
				GetChildHandles().Add(item);
			}
		}
		foreach (string childFieldId in field.ChildFieldIds)
		{
			long num2 = Convert.ToInt64(childFieldId, 16);
			// A child id that is not found in the items is dropped; a child id that is found is
			// added with code 3.
			if (items.Find(num2) != null)
			{
				HandleEntry child = new HandleEntry();
				child.SetCode(3);
				child.SetIndex(CountSignificantBytes(num2));
				child.SetHandle(num2);
				GetChildHandles().Add(child);
			}
		}
	}

	protected virtual void WriteFieldDataItem(CadFieldData fieldData)
	{
	}

	private void WriteFieldValue(CadFieldData fieldData)
	{
		WriteInteger(fieldData.FieldValueDataType);
		// Type 1 writes an integer, type 2 a double and type 4 an attribute string through the
		// hook; any other type writes only the type code.
		switch (fieldData.FieldValueDataType)
		{
		case 1:
			WriteInteger(fieldData.LongValue ?? 0);
			break;
		case 2:
			WriteDouble(fieldData.DoubleValue ?? 0.0);
			break;
		case 4:
			WriteFieldAttribute(fieldData.Attribute001);
			break;
		}
	}

	protected virtual void WriteFieldDataEpilogue(CadFieldData fieldData)
	{
	}

	protected virtual void WriteFieldAttribute(string value)
	{
	}

	protected List<HandleEntry> GetChildHandles()
	{
		return childHandles;
	}

	protected void SetChildHandles(List<HandleEntry> value)
	{
		childHandles = value;
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetChildHandles())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}
