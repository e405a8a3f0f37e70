using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

internal sealed class Archive : ContainerBase
{
	public List<byte[]> Blobs = new List<byte[]>();

	public List<string> Strings = new List<string>();

	public FileHeader Header;

	public byte[] Data;

	public IHashTransform Cipher;

	public OffsetTable OffsetTable;

	public MetadataTable MetadataStream;

	public List<TypeRecord> Types;

	public List<MethodRecord> Methods;

	public List<EventRecord> Events;

	public List<OutputOptions> Fields;

	public Archive(Stream input)
		: base(input)
	{
		if (adjz <= 0)
		{
			return;
		}
		adkb = new Section[adjz];
		if (!(adjy == StringTable.buhs(-1669582433)))
		{
			return;
		}
		Header = new FileHeader(adkc(0u));
		adkb[0] = Header;
		if (Header.btyh != 65001)
		{
			throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459192));
		}
		if (Header.btyj != 8)
		{
			throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459175) + Header.btyj.ToString());
		}
		CreateCipher();
		ReadData();
		ReadStreams();
		ReadTables();
		BuildBlobs();
		for (int i = 0; i < adjz; i++)
		{
			if (adkb[i] == null)
			{
				adkb[i] = new Section(adkc((uint)i));
			}
		}
	}

	public string GetName()
	{
		return Header.btya;
	}

	public string GetDisplayName()
	{
		return Header.bubh();
	}

	private void ReadData()
	{
		bool hasTail = (Header.btye & 1) > 0;
		int rounds = CountTrimRounds(Header.btye);
		ByteBuffer2 buffer = new ByteBuffer2(128);
		for (int i = 0; i < Header.btyb; i++)
		{
			byte[] section = adkc((uint)(i + 1));
			adkb[i + 1] = new dfx(section);
			byte[] payload;
			if (Cipher != null)
			{
				payload = Cipher.bjid(TrimPayload(section, rounds, hasTail));
			}
			else
			{
				payload = TrimPayload(section, rounds, hasTail);
			}
			buffer.bovz(payload);
		}
		Data = buffer.bovz(true);
	}

	private void CreateCipher()
	{
		ushort format = Header.btyc;
		if (format != 1 && format != 2)
		{
			if (format != 17480)
			{
				throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459148));
			}
			CreatePackedCipher();
		}
		else if (format == 2)
		{
			Cipher = new XorDecryptor();
		}
	}

	private void CreatePackedCipher()
	{
		byte[] section = adkc(Header.btyw);
		PackedStream stream = new PackedStream(section);
		adkb[Header.btyw] = new RawSection(section);
		for (uint i = 0u; i < Header.btyx - 1; i++)
		{
			section = adkc(Header.btyw + i + 1);
			stream.buzi(section);
			adkb[Header.btyw + i + 1] = new PackedSection(section);
		}
		Cipher = stream;
	}

	private int CountTrimRounds(ushort flags)
	{
		int count = 0;
		while (flags > 1)
		{
			if ((flags & 2) > 0)
			{
				count++;
			}
			flags >>= 1;
		}
		return count;
	}

	private byte[] TrimPayload(byte[] key, int nSquares, bool last)
	{
		for (int i = 0; i < nSquares; i++)
		{
			int length = ReadTrailingLength(key);
			key = ByteArrays.bclw(key, 0L, key.Length - length);
		}
		if (last)
		{
			int tail = (key[key.Length - 1] & 3) + 1;
			key = ByteArrays.bclw(key, 0L, key.Length - tail);
		}
		return key;
	}

	private int ReadTrailingLength(byte[] data)
	{
		int value = 0;
		for (int i = Math.Max(data.Length - 4, 0); i < data.Length; i++)
		{
			if ((data[i] & 0x80) != 0)
			{
				value = 0;
			}
			value = (value << 7) | (data[i] & 0x7F);
		}
		return value;
	}

	private void ReadStreams()
	{
		for (int i = (int)Header.btym; i < adjz; i++)
		{
			adkb[i] = new Section(adkc((uint)i));
			string name = adkb[i].ajvu;
			if (name == StringTable.buhs(-1669459107))
			{
				adkb[i] = new OffsetTable(adkb[i]);
				OffsetTable = (OffsetTable)adkb[i];
			}
			else if (name == StringTable.buhs(-1669459098))
			{
				adkb[i] = new MetadataTable(adkb[i]);
				MetadataStream = (MetadataTable)adkb[i];
			}
			else if (name == StringTable.buhs(-1669524508))
			{
				adkb[i] = new StringStream(adkb[i]);
			}
			else if (name == StringTable.buhs(-1669459085))
			{
				adkb[i] = new BlobStream(adkb[i]);
			}
			else
			{
				string text = ByteArrays.bclx(adkb[i].ajvv);
				if (text != null)
				{
					adkb[i] = new DecodedSection(adkb[i], text);
				}
			}
		}
	}

	private void ReadTables()
	{
		ReadTypes();
		ReadMethods();
		ReadEvents();
		ReadFields();
	}

	private void ReadTypes()
	{
		if (Header.btyq == uint.MaxValue)
		{
			return;
		}
		Types = new List<TypeRecord>();
		TableReader reader = new TableReader(adkc(Header.btyq), StringTable.buhs(-1669459076));
		adkb[Header.btyq] = reader;
		reader.aphe();
		for (uint page = 0u; page < reader.ccce.biha; page++)
		{
			RowTable rows = new RowTable(adkc(Header.btyq + page + 1), reader);
			rows.uxv();
			adkb[Header.btyq + page + 1] = rows;
			for (int i = 0; i < rows.uxq.Length; i++)
			{
				MatchSet values = (MatchSet)rows.uxp[i][1];
				Types.Add(new TypeRecord(rows.uxq[i], values[0], values[2], values[3]));
			}
		}
	}

	private void ReadMethods()
	{
		if (Header.btyp == uint.MaxValue)
		{
			return;
		}
		Methods = new List<MethodRecord>();
		Hashtable names = new Hashtable();
		TableReader reader = ReadTableHeader(Header.btyp, StringTable.buhs(-1669459821), names);
		for (uint page = 0u; page < reader.ccce.biha; page++)
		{
			RowTable rows = new RowTable(adkc(Header.btyp + page + 1), reader);
			adkb[Header.btyp + page + 1] = rows;
			rows.uxv();
			for (int i = 0; i < rows.uxq.Length; i++)
			{
				MatchSet values = (MatchSet)rows.uxp[i][2];
				Methods.Add(new MethodRecord(int.Parse(rows.uxq[i]), (string)names[values[0]], values[1], values[2], values[3], values[4]));
			}
		}
	}

	private void ReadEvents()
	{
		if (Header.btyr == uint.MaxValue)
		{
			return;
		}
		Events = new List<EventRecord>();
		Hashtable names = new Hashtable();
		TableReader reader = ReadTableHeader(Header.btyr, StringTable.buhs(-1669459802), names);
		for (uint page = 0u; page < reader.ccce.biha; page++)
		{
			RowTable rows = new RowTable(adkc(Header.btyr + page + 1), reader);
			adkb[Header.btyr + page + 1] = rows;
			rows.uxv();
			for (int i = 0; i < rows.uxq.Length; i++)
			{
				MatchSet values = (MatchSet)rows.uxp[i][1];
				Events.Add(new EventRecord(rows.uxq[i], (string)names[values[0]], values[1]));
			}
		}
	}

	private void ReadFields()
	{
		if (Header.btyo == uint.MaxValue)
		{
			return;
		}
		Fields = new List<OutputOptions>();
		Hashtable names = new Hashtable();
		TableReader reader = ReadTableHeader(Header.btyo, StringTable.buhs(-1669459784), names);
		for (uint page = 0u; page < reader.ccce.biha; page++)
		{
			RowTable rows = new RowTable(adkc(Header.btyo + page + 1), reader);
			adkb[Header.btyo + page + 1] = rows;
			rows.uxv();
			for (int i = 0; i < rows.uxp.Length; i++)
			{
				OutputOptions field = new OutputOptions();
				field.axsh = rows.uxq[i];
				foreach (DictionaryEntry dictionaryEntry in rows.uxp[i])
				{
					MatchSet values = (MatchSet)dictionaryEntry.Value;
					field.Left = values[0];
					field.Top = values[1];
					field.Label = (string)names[values[2]];
					field.axsm = values[3];
					if (field.axsm > 0)
					{
						switch (values.uis())
						{
						case 7:
							field.axsn = values[4];
							field.Width = values[5];
							field.Height = values[6];
							break;
						case 9:
							field.axsn = values[4];
							field.axso = values[5];
							field.axsp = values[6];
							field.Width = values[7];
							field.Height = values[8];
							break;
						case 8:
							field.axsn = values[5];
							field.Width = values[6];
							field.Height = values[7];
							break;
						default:
							throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
						}
						break;
					}
					switch (values.uis())
					{
					case 6:
						field.Width = values[4];
						field.Height = values[5];
						break;
					case 7:
						field.Width = values[5];
						field.Height = values[6];
						break;
					case 8:
						field.axso = values[4];
						field.axsp = values[5];
						field.Width = values[6];
						field.Height = values[7];
						break;
					case 9:
						field.axso = values[5];
						field.axsp = values[6];
						field.Width = values[7];
						field.Height = values[8];
						break;
					default:
						throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
					}
					break;
				}
				Fields.Add(field);
			}
		}
	}

	private TableReader ReadTableHeader(uint index, string name, Hashtable names)
	{
		Fields = new List<OutputOptions>();
		TableReader reader = new TableReader(adkc(index), name);
		if (Header.btyo != uint.MaxValue)
		{
			adkb[Header.btyo] = reader;
		}
		reader.aphe();
		int offset = 0;
		for (uint page = 0u; page < reader.ccce.bigt; page++)
		{
			uint sectionIndex = Header.btyo + reader.ccce.biha + 1 + page;
			Lookup2 lookup = new Lookup2(adkc(sectionIndex));
			adkb[sectionIndex] = lookup;
			foreach (int key in lookup.atvg.Keys)
			{
				names[key + offset] = lookup.atvg[key];
			}
			offset += 65536;
		}
		return reader;
	}

	private void BuildBlobs()
	{
		byte[] code;
		uint[] lengths;
		if (OffsetTable != null && OffsetTable.akhq.Length != 0)
		{
			lengths = new uint[OffsetTable.akhq.Length];
			for (int i = 0; i < lengths.Length - 1; i++)
			{
				lengths[i] = OffsetTable.akhq[i + 1] - OffsetTable.akhq[i];
			}
			lengths[OffsetTable.akhq.Length - 1] = (uint)Data.Length - OffsetTable.akhq[OffsetTable.akhq.Length - 1];
			if (OffsetTable.akhq[0] > (uint)Data.Length)
			{
				throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
			}
			uint length = lengths[0];
			length = (uint)Math.Min(length, (long)Data.Length - (long)OffsetTable.akhq[0]);
			code = ByteArrays.bclw(Data, OffsetTable.akhq[0], length);
		}
		else
		{
			lengths = new uint[1];
			code = Data;
		}
		int methodIndex = 0;
		foreach (TypeRecord type in Types ?? new List<TypeRecord>())
		{
			int size = type.rho;
			if (type.rhn < 0 || size < 0 || type.rhn >= code.Length)
			{
				throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
			}
			int end;
			if ((long)type.rhn + size >= code.Length)
			{
				end = code.Length - 1;
				size = end - type.rhn;
			}
			else
			{
				end = type.rhn + size;
			}
			byte[] blob = ByteArrays.bclw(code, type.rhn, size);
			for (int j = 0; j < type.rhm; j++)
			{
				if (Methods == null || methodIndex < 0 || methodIndex >= Methods.Count)
				{
					throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
				}
				MethodRecord method = Methods[methodIndex];
				if (method.azip < 0 || (long)method.azip > (long)code.Length - end)
				{
					throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
				}
				long offset = (long)method.azij - type.rhn;
				if (offset < 0 || offset > blob.Length)
				{
					throw new DataTypeException(LoadErrorKind.FileFormat, StringTable.buhs(-1669459768));
				}
				byte[] body = ByteArrays.bclw(code, end, method.azip);
				method.azik = end;
				method.aziq = Blobs.Count;
				end += method.azip;
				byte[] merged = new byte[blob.Length + body.Length];
				blob.CopyTo(merged, 0);
				int position = (int)offset;
				body.CopyTo(merged, position);
				blob = merged;
				methodIndex++;
			}
			Blobs.Add(blob);
		}
		for (int k = 1; k < lengths.Length; k++)
		{
			if ((uint)Data.Length > OffsetTable.akhq[k])
			{
				uint length = lengths[k];
				length = (uint)Math.Min(length, (long)Data.Length - (long)OffsetTable.akhq[k]);
				Strings.Add(Encoding.UTF8.GetString(ByteArrays.bclw(Data, OffsetTable.akhq[k], length)));
			}
		}
	}
}
