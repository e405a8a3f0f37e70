/*
 * Reads mail merge settings from a binary stream into a MailMergeSettings object. Read stores the
 * reader and helpers in fields that every private method shares. It then parses the main mail
 * merge block from the first of two FramesetRange locations that has a nonzero length, and last
 * parses the ODSO record list. A range holds an offset (djsk) and a length (djsl), and each parser
 * seeks to the offset and uses offset plus length as its end. ODSO records are tag/size pairs, and
 * the recipient and field-map lists nest sub-records that end with tag 0.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using ZenbeMex.Settings;

internal sealed class MailMergeSettingsReader2
{
	private BinaryReader reader;

	private CompatHelper compat;

	private SourceResolver resolver;

	private MailMergeSettings settings;

	public MailMergeSettingsReader2()
	{
	}

	internal void Read(BinaryReader dataStream, CompatHelper csr, SourceResolver model, MailMergeSettings mailMergeSettings)
	{
		reader = dataStream;
		compat = csr;
		resolver = model;
		settings = mailMergeSettings;
		// The ctbw range wins; ctbu is read only when ctbw's range is empty.
		if (compat.ctbw.etlp.djsl > 0)
		{
			ReadMailMergeData(compat.ctbw.etlp);
		}
		else if (compat.ctbu.bcrg.djsl > 0)
		{
			ReadMailMergeData(compat.ctbu.bcrg);
		}
		ReadOdso();
	}

	private void ReadMailMergeData(FramesetRange str)
	{
		int start = str.djsk;
		int length = str.djsl;
		if (length == 0)
		{
			return;
		}

		reader.BaseStream.Position = start;
		int end = start + length;
		// Bit 2 marks a data source record and bit 4 a header source. Bits 3-6 give the main
		// document type, a set bit 10 suppresses blank lines, and bits 13-15 give the destination.
		// For example, 0x200A gives a data source, document type 1 and destination 1.
		int flags = reader.ReadInt16();
		bool hasDataSource = (flags & 2) != 0;
		bool hasHeaderSource = (flags & 4) != 0;
		settings.MainDocumentType = (MailMergeMainDocumentType)((flags & 0x78) >> 3);
		settings.DoNotSupressBlankLines = (flags & 0x400) == 0;
		settings.Destination = (MailMergeDestination)((flags & 0xE000) >> 13);
		int headerIndex = reader.ReadByte();
		int dataIndex = reader.ReadByte();
		settings.ActiveRecord = reader.ReadInt32();
		// Both records are built from the reader in order whether or not they are used. The two
		// byte indices then pick the record for data and the one for header settings, and an index
		// of 2 or more is ignored.
		MailMergeRecord[] records = new MailMergeRecord[2];
		records[0] = new MailMergeRecord(reader);
		records[1] = new MailMergeRecord(reader);
		if (hasDataSource && dataIndex < records.Length)
		{
			MailMergeRecord record = records[dataIndex];
			settings.DataType = record.cueg;
			settings.DataSource = resolver.fbxc(record.cuen);
			settings.LinkToQuery = record.cueh;
			if (settings.DataType == MailMergeDataType.TextFile)
			{
				settings.fiid(record.cuel);
				settings.fiie(record.cuem);
			}
		}

		if (hasHeaderSource && headerIndex < records.Length)
		{
			MailMergeRecord record = records[headerIndex];
			settings.HeaderSource = resolver.fbxc(record.cuen);
			// This check sees the DataType set from the data record, or the earlier value if no
			// data record was read.
			if (settings.DataType == MailMergeDataType.TextFile)
			{
				settings.fiif(record.cuel);
				settings.fiig(record.cuem);
			}
		}

		int options = reader.ReadInt16();
		settings.ViewMergedData = (options & 1) != 0;
		// The two-bit field 0..3 maps to CheckErrors values 1..4; for example, options 0x4 gives
		// (0x4 >> 1) + 1 = 3.
		settings.CheckErrors = (MailMergeCheckErrors)(((options & 0x6) >> 1) + 1);
		bool bodyFlag1 = (options & 0x10) != 0;
		bool bodyFlag2 = (options & 0x80) != 0;
		// MailAsAttachment is true only when bits 0x10 and 0x80 are both clear.
		settings.MailAsAttachment = !(bodyFlag1 || bodyFlag2);
		short hasStrings = reader.ReadInt16();
		int count = reader.ReadInt16();
		settings.Query = BinaryStringReader.ReadUnicodeString(reader, count);
		if (hasStrings != 0)
		{
			StringCollection stringCollection = new StringCollection();
			// The string table runs from the current position to the block end. Entries 0, 2 and 3
			// are used and entry 1 is not.
			int remaining = end - (int)reader.BaseStream.Position;
			StringTableIo.agun(reader, (int)reader.BaseStream.Position, remaining, stringCollection);
			settings.ConnectString = stringCollection[0];
			settings.MailSubject = stringCollection[2];
			settings.AddressFieldName = stringCollection[3];
		}

		// When bytes remain before the end, a trailing 32-bit value overrides MainDocumentType
		// with its low six bits.
		if (reader.BaseStream.Position < end)
		{
			int documentType = reader.ReadInt32();
			documentType &= 0x3F;
			settings.MainDocumentType = (MailMergeMainDocumentType)documentType;
		}
	}

	private void ReadOdso()
	{
		// An empty ctbw.etlq range means there is no ODSO data.
		if (compat.ctbw.etlq.djsl == 0)
		{
			return;
		}

		reader.BaseStream.Position = compat.ctbw.etlq.djsk;
		int end = compat.ctbw.etlq.djsk + compat.ctbw.etlq.djsl;
		// Each pass reads one record, and the loop stops once the position reaches or passes the
		// range end.
		while (reader.BaseStream.Position < end)
		{
			ReadOdsoRecord();
		}
	}

	private void ReadOdsoRecord()
	{
		OdsoRecordType recordType = (OdsoRecordType)reader.ReadInt16();
		int recordSize = reader.ReadInt16();
		// A 16-bit size of -1 means the real size follows as a 32-bit value.
		if (recordSize == -1)
		{
			recordSize = reader.ReadInt32();
		}

		Odso odso = settings.Odso;
		OdsoRecordType type = recordType;
		if (type == OdsoRecordType.UdlConnectString)
		{
			odso.UdlConnectString = ReadString(recordSize);
		}
		else if (type == OdsoRecordType.TableName)
		{
			odso.TableName = ReadString(recordSize);
		}
		else if (type == OdsoRecordType.DataSource)
		{
			odso.DataSource = ReadString(recordSize);
		}
		else if (type == OdsoRecordType.DataSourceType)
		{
			// Fixed-width records read their value directly and do not use recordSize.
			odso.DataSourceType = (OdsoDataSourceType)reader.ReadInt32();
		}
		else if (type == OdsoRecordType.ColumnDelimiter)
		{
			odso.ColumnDelimiter = (char)reader.ReadInt16();
		}
		else if (type == OdsoRecordType.FirstRowContainsColumnNames)
		{
			odso.FirstRowContainsColumnNames = reader.ReadInt32() != 0;
		}
		else if (type == OdsoRecordType.RecipientData)
		{
			ReadRecipientDatas(recordSize);
		}
		else if (type == OdsoRecordType.FieldMapData)
		{
			ReadFieldMapDatas(recordSize);
		}
		else
		{
			// Unknown record types are skipped by reading and dropping recordSize bytes.
			ReadBlock(recordSize);
		}
	}

	private void ReadRecipientDatas(int recordSize)
	{
		// Of the list header, only the item count is kept. A -1 in the last 16-bit field is
		// followed by one more 32-bit value, and recordSize does not bound the loop.
		reader.ReadInt16();
		reader.ReadInt16();
		int count = reader.ReadInt32();
		reader.ReadInt16();
		if (reader.ReadInt16() == -1)
		{
			reader.ReadInt32();
		}

		for (int i = 0; i < count; i++)
		{
			ReadRecipientData();
		}
	}

	private void ReadRecipientData()
	{
		OdsoRecipientData odsoRecipientData = new OdsoRecipientData();
		while (true)
		{
			int subTag = reader.ReadInt16();
			int subRecordSize = reader.ReadInt16();
			switch (subTag)
			{
				case 0:
					// Tag 0 ends the entry, which is added only if it has a nonzero hash or a
					// unique tag.
					if (odsoRecipientData.Hash != 0 || odsoRecipientData.UniqueTag != null)
					{
						settings.Odso.RecipientDatas.Add(odsoRecipientData);
					}

					return;
				case 1:
					// Integer sub-records use their size (1, 2 or 4 bytes) as the read width.
					odsoRecipientData.Active = ReadInteger(subRecordSize) != 0;
					continue;
				case 2:
					odsoRecipientData.Column = ReadInteger(subRecordSize);
					continue;
				case 3:
					// Hash is always read as 32 bits, whatever subRecordSize says.
					odsoRecipientData.Hash = reader.ReadInt32();
					continue;
				case 4:
					odsoRecipientData.UniqueTag = ReadBlock(subRecordSize);
					continue;
			}

			// Unrecognised sub-tags are skipped by their size.
			ReadBlock(subRecordSize);
		}
	}

	private void ReadFieldMapDatas(int recordSize)
	{
		reader.ReadInt16();
		reader.ReadInt16();
		int count = reader.ReadInt32();
		reader.ReadInt16();
		if (reader.ReadInt16() == -1)
		{
			reader.ReadInt32();
		}

		for (int i = 0; i < count; i++)
		{
			ReadFieldMapData(i);
		}
	}

	private void ReadFieldMapData(int order)
	{
		OdsoFieldMapData odsoFieldMapData = new OdsoFieldMapData();
		while (true)
		{
			int subTag = reader.ReadInt16();
			int subRecordSize = reader.ReadInt16();
			switch (subTag)
			{
				case 0:
					// A field with a valid name becomes a column mapping; other fields keep their
					// default type but are still added.
					if (StringHelper.IsValid(odsoFieldMapData.Name))
					{
						odsoFieldMapData.Type = OdsoFieldMappingType.Column;
					}

					settings.Odso.FieldMapDatas.Add(odsoFieldMapData);
					return;
				case 1:
					// Sub-tag 1 must hold the value 1, or reading stops with an exception.
					if (ReadInteger(subRecordSize) != 1)
					{
						throw new InvalidOperationException(StringTable2.Lookup(-2076946129));
					}

					continue;
				case 2:
					odsoFieldMapData.Name = ReadString(subRecordSize);
					continue;
				case 3:
					// The stored string is read and dropped. MappedName comes from the field's
					// position in the list through MailMergeEnumMapper.
					ReadString(subRecordSize);
					odsoFieldMapData.MappedName = MailMergeEnumMapper.FormatValue((LookupKey)order);
					continue;
				case 4:
					odsoFieldMapData.fiiw(ReadInteger(subRecordSize));
					continue;
			}

			ReadBlock(subRecordSize);
		}
	}

	private string ReadString(int nameLength)
	{
		// nameLength is a byte count of UTF-16 little-endian text, not a character count.
		return Encoding.Unicode.GetString(ReadBlock(nameLength));
	}

	private byte[] ReadBlock(int size)
	{
		// A request past the end of the stream is cut to the remaining bytes, which returns a
		// shorter array. A negative size reaches ReadBytes unchanged, and ReadBytes throws.
		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		return reader.ReadBytes(size > remaining ? (int)Math.Max(remaining, 0) : size);
	}

	private int ReadInteger(int integerSize)
	{
		switch (integerSize)
		{
			case 1:
				return reader.ReadByte();
			case 2:
				return reader.ReadInt16();
			case 4:
				return reader.ReadInt32();
			default:
				// Any other width throws InvalidOperationException.
				throw new InvalidOperationException(StringTable2.Lookup(-2076332577));
		}
	}
}
