/*
 * Reads an XRecord: handle, extended data, reactor count, and a sized block of code and value
 * pairs parsed into the record, with hooks around these steps. Trailing object references are then
 * collected and, in ReadExtraData, resolved into soft and hard owners. WriteFields writes those
 * same references back in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class XRecordObject : DwgObjectReader
{
	private readonly CadXRecord xRecord;

	private List<HandleEntry> entries;

	public XRecordObject(CadXRecord entity, AcDbObjectType t, DimensionData parentHandler)
		: base(entity, t, parentHandler)
	{
		xRecord = entity;
		SetEntries(new List<HandleEntry>());
	}

	public override void ReadExtraData(EntityCollection dwgObjectGraph)
	{
		foreach (HandleEntry item in GetEntries())
		{
			long handle = ComputeRelativeHandle(item);
			// The first entry processed while SoftOwner is empty becomes the owner, resolved
			// relative to this handle.
			if (string.IsNullOrEmpty(xRecord.SoftOwner))
			{
				xRecord.SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
				continue;
			}
			// Later code 3 entries that name a dictionary set the hard owner; the last match wins.
			if (item.GetCode() == 3 && dwgObjectGraph.FindByHandle(item.GetHandle()) is CadDictionaryObject dictionary)
			{
				xRecord.HardOwner = dictionary.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}

	public CadXRecord GetXRecord()
	{
		return xRecord;
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	public override void ReadCommonData(CadDocument2 dirtyReporter)
	{
		dirtyReporter.GetObjectTable().Add((CadBaseObject)xRecord);
	}

	public override void ReadBody()
	{
		xRecord.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(xRecord.XdataContainer);
		ReadLeadingFields();
		xRecord.Numreactors = ReadInt();
		ReadTrailingFields();
		int dataSize = ReadInt();
		// A size of zero or less skips the value block.
		if (dataSize > 0)
		{
			// A size larger than what remains in the stream is rejected before any allocation.
			if (dataSize > GetStream().GetLength() - GetPosition())
			{
				throw new InvalidDataException();
			}
			byte[] data = new byte[dataSize];
			for (int i = 0; i < dataSize; i++)
			{
				data[i] = ReadByteValue();
			}
			CadBinaryReader valueReader = CreateObjectReader(data);
			ZenviNor.FileFormats.Cad.CadCodeValue codeValue = null;
			// Codes 310 and 311 go to the binary properties, and a later value replaces an earlier
			// one; every other pair is appended to Objects.
			while ((codeValue = valueReader.ReadNextValue()) != null)
			{
				if (codeValue.Attribute == CadEntityAttribute.Cad310)
				{
					xRecord.BinaryData310 = codeValue.GetBinaryData();
				}
				else if (codeValue.Attribute == CadEntityAttribute.Cad311)
				{
					xRecord.BinaryData311 = codeValue.GetBinaryData();
				}
				else
				{
					xRecord.Objects.Add(codeValue);
				}
			}
		}
		ReadFinalFields();
		ReadTail();
	}

	protected virtual void ReadLeadingFields()
	{
	}

	protected virtual void ReadTrailingFields()
	{
	}

	protected virtual void ReadFinalFields()
	{
	}

	protected override void ReadTail()
	{
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			GetEntries().Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 chainable)
	{
		foreach (HandleEntry item in GetEntries())
		{
			reader.WriteHandle(item);
		}
	}

	/// <summary>
	/// Subclasses can override this to parse the value block another way.
	/// </summary>
	protected virtual CadBinaryReader CreateObjectReader(byte[] data)
	{
		return new BinaryChunkCodeReader(data, GetEncoding());
	}
}
