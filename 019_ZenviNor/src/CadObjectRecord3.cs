/*
 * Tracks one object record's start and end positions, type, name and parameter source, and builds
 * the handle entries that records write. CreateOffsetRecord compares a target handle with the
 * record's start position and picks either the shortest relative form or an absolute entry.
 * CreateHexHandleRecord builds an entry from a hex string. OnUpdate syncs the context state before
 * setting the end position from the buffer. Subclasses fill in CollectReferences, ApplyReferences
 * and InitializeDataList, which do nothing here beyond setting a new CompressedDataBuffer context.
 */
using System;
using System.Globalization;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadObjectRecord3 : CadObjectWriter
{
	private long startPosition;

	private long endPosition;

	private readonly AcDbObjectType objectType;

	private readonly CadParameterSink objectReader;

	private string name;

	public CadObjectRecord3(AcDbObjectType type, DimensionData readerObject)
		: base(readerObject)
	{
		objectType = type;
		objectReader = CadEntityFactory.CreateByName(readerObject.GetLabel()).CreateSource(this);
	}

	public long GetStartPosition()
	{
		return startPosition;
	}

	public void SetStartPosition(long value)
	{
		startPosition = value;
	}

	public long GetEndPosition()
	{
		return endPosition;
	}

	public void SetEndPosition(long value)
	{
		endPosition = value;
	}

	public AcDbObjectType GetObjectType()
	{
		return objectType;
	}

	public CadParameterSink GetObjectReader()
	{
		return objectReader;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public virtual void CollectReferences(ItemCollection12 items)
	{
	}

	public virtual void ApplyReferences(ItemCollection12 items)
	{
	}

	/// <summary>
	/// Walks BitConverter's bytes from the last index down and returns one past the first nonzero
	/// byte. Zero gives 0, and a negative value gives 8. On a little-endian machine, 0x1234 gives
	/// 2.
	/// </summary>
	protected int CountSignificantBytes(long number)
	{
		int result = 0;
		byte[] bytes = BitConverter.GetBytes(number);
		for (int num = bytes.Length - 1; num >= 0; num--)
		{
			if (bytes[num] > 0)
			{
				result = num + 1;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Relative forms are tried only when useRelative is set. With num = start - handleDelta, num 1
	/// gives code 8 with no handle. A larger num gives code 12 when it is shorter or smaller than
	/// the target. With soft ownership, -num gives code 6 or code 10 in the same way. Anything else
	/// falls back to code 4 with the absolute handle. Example: start 0x105 and delta 0x100 give num
	/// 5, which is 1 byte against 2, so code 12 with handle 5.
	/// </summary>
	protected HandleEntry CreateOffsetRecord(long handleDelta, bool useRelative, bool supportsSoftOwnership)
	{
		if (useRelative)
		{
			long num = GetStartPosition() - handleDelta;
			if (num == 1)
			{
				HandleEntry entry = new HandleEntry();
				entry.SetCode(8);
				return entry;
			}
			if (num > 1 && (CountSignificantBytes(num) < CountSignificantBytes(handleDelta) || num < handleDelta))
			{
				HandleEntry entry2 = new HandleEntry();
				entry2.SetCode(12);
				entry2.SetIndex(CountSignificantBytes(num));
				entry2.SetHandle(num);
				return entry2;
			}
			if (supportsSoftOwnership)
			{
				long num2 = -num;
				if (num2 == 1)
				{
					HandleEntry entry3 = new HandleEntry();
					entry3.SetCode(6);
					return entry3;
				}
				if (num2 > 1 && (CountSignificantBytes(num2) < CountSignificantBytes(handleDelta) || num2 < handleDelta))
				{
					HandleEntry entry4 = new HandleEntry();
					entry4.SetCode(10);
					entry4.SetIndex(CountSignificantBytes(num2));
					entry4.SetHandle(num2);
					return entry4;
				}
			}
		}
		HandleEntry entry5 = new HandleEntry();
		entry5.SetCode(4);
		entry5.SetIndex(CountSignificantBytes(handleDelta));
		entry5.SetHandle(handleDelta);
		return entry5;
	}

	protected HandleEntry CreateHexHandleRecord(int code, string hexString)
	{
		// A null or non-hex string fails TryParse and yields an entry with only the code set.
		if (long.TryParse(hexString, NumberStyles.HexNumber, null, out var result))
		{
			HandleEntry obj = new HandleEntry();
			obj.SetCode(code);
			obj.SetIndex(CountSignificantBytes(result));
			obj.SetHandle(result);
			return obj;
		}
		HandleEntry result2 = new HandleEntry();
		result2.SetCode(code);
		return result2;
	}

	protected override void OnUpdate()
	{
		SyncContextState();
		// The end position is stored one past the buffer position, after the context state is
		// synced.
		SetEndPosition(GetBuffer().GetPosition() + 1);
	}

	protected void WriteStringField(string value)
	{
		WriteStringWithDocument(value, GetDocument());
	}

	protected void AddStringValue(string str)
	{
		GetContext().AppendString(str);
	}

	protected virtual void InitializeDataList()
	{
		SetContext(new CompressedDataBuffer());
	}
}
