/*
 * Reads and writes a DWG dictionary-variable object held in a CadDictionaryVar. ReadBody and
 * Process handle the fields in the same order: extended data, reactor count, schema number, then
 * the value string. Empty virtual hooks sit at matching points in both for subclasses to fill.
 * ReadTail gathers reactor references that WriteFields later writes back, so on an instance that
 * has not read anything Process writes no reactors. ReadCommonData adds the object to the
 * document's table only when IsEnabled is true.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DictionaryVarObject : DwgObjectReader
{
	private CadDictionaryVar dictionaryVar;

	private readonly List<HandleEntry> reactors;

	public DictionaryVarObject(CadDictionaryVar cadObject, AcDbObjectType acDBObjectType, DimensionData owner)
		: base(cadObject, acDBObjectType, owner)
	{
		SetDictionaryVar(cadObject);
		reactors = new List<HandleEntry>();
	}

	internal CadDictionaryVar GetDictionaryVar()
	{
		return dictionaryVar;
	}

	internal void SetDictionaryVar(CadDictionaryVar value)
	{
		dictionaryVar = value;
	}

	public override void ReadCommonData(CadDocument2 p0)
	{
		if (IsEnabled())
		{
			p0.GetObjectTable().Add(GetDictionaryVar());
		}
	}

	public override void ReadBody()
	{
		long handle = GetHandle2();
		GetDictionaryVar().ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(GetDictionaryVar().XdataContainer);
		WriteHeaderFields();
		GetDictionaryVar().Numreactors = ReadInt();
		WriteExtendedFields();
		GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		GetDictionaryVar().ObjectSchemaNumber = ReadByteValue();
		GetDictionaryVar().Value = ReadText();
		ReadTail();
	}

	public override void Process(BitWriter5 streamWriter)
	{
		reader.WriteXData(GetDictionaryVar().XdataContainer);
		WriteDataHeader();
		// The writer puts the reactor count held in Numreactors, and WriteFields
		// writes every collected reactor.
		reader.WriteInteger(GetDictionaryVar().Numreactors);
		WriteFooter();
		GetHelpWriter().__ne7c4a80647f50e22ac669485(false);
		// The schema number is cast to a byte, so only its low 8 bits are written.
		reader.WriteByte((byte)GetDictionaryVar().ObjectSchemaNumber);
		WriteText(GetDictionaryVar().Value);
		WriteFields(streamWriter);
	}

	protected virtual void WriteHeaderFields()
	{
	}

	protected virtual void WriteExtendedFields()
	{
	}

	protected virtual void WriteDataHeader()
	{
	}

	protected virtual void WriteFooter()
	{
	}

	protected override void ReadTail()
	{
		int num = 24;
		// This uses the same 24-unit stopping margin before the stream's czfd() value as the color
		// reader.
		while (GetPosition() < GetStream().czfd() - num)
		{
			reactors.Add(ReadObjectRef());
		}
	}

	protected override void WriteFields(BitWriter5 streamWriter)
	{
		foreach (HandleEntry item in reactors)
		{
			reader.__n93c0563273cdad678246dfe8(item);
		}
	}

	/// <summary>
	/// These overrides read and write the value text as a label, so ReadBody and Process use the
	/// same encoding for it.
	/// </summary>
	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	public override void ReadExtraData(EntityCollection handles)
	{
		// Every code-4 reactor overwrites SoftOwner with its own handle, so the last one in the
		// list wins. Unlike the color reader, this does not look the handle up in the collection.
		foreach (HandleEntry item in reactors)
		{
			if (item.GetCode() == 4)
			{
				GetDictionaryVar().SoftOwner = item.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}
}
