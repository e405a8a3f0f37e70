using System;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// The glyph name table of a font
/// </summary>
internal sealed class PostTable : DataBlock4
{
	/// <summary>
	/// The italic angle
	/// </summary>
	private float italicAngle;
	/// <summary>
	/// The underline position
	/// </summary>
	private short underlinePosition;
	/// <summary>
	/// The underline thickness
	/// </summary>
	private short underlineThickness;
	/// <summary>
	/// The fixed pitch flag
	/// </summary>
	private uint isFixedPitch;
	/// <summary>
	/// The minimum memory usage as a Type 42 font
	/// </summary>
	private uint minMemType42;
	/// <summary>
	/// The maximum memory usage as a Type 42 font
	/// </summary>
	private uint maxMemType42;
	/// <summary>
	/// The minimum memory usage as a Type 1 font
	/// </summary>
	private uint minMemType1;
	/// <summary>
	/// The maximum memory usage as a Type 1 font
	/// </summary>
	private uint maxMemType1;
	/// <summary>
	/// The glyph index by glyph name
	/// </summary>
	private System.Collections.Generic.Dictionary<string, uint> glyphIndexByName;
	/// <summary>
	/// The glyph name by glyph index
	/// </summary>
	private System.Collections.Generic.SortedDictionary<uint, string> glyphNameByIndex;
	/// <summary>
	/// All glyph indices of names used more than once
	/// </summary>
	private System.Collections.Generic.Dictionary<string, uint[]> glyphIndicesByName;
	/// <summary>
	/// The table format version
	/// </summary>
	private BcdFraction formatVersion=new BcdFraction();
	/// <summary>
	/// The predefined glyph names
	/// </summary>
	private string[] standardGlyphNames= new string[] 
	{
		StringTable.GetString(1523046821), StringTable.GetString(1522880850), StringTable.GetString(1522880838), StringTable.GetString(1522927368), StringTable.GetString(1523046827), StringTable.GetString(1523046814), StringTable.GetString(1523046799), StringTable.GetString(1523046526), StringTable.GetString(1523046509), StringTable.GetString(1523046483),
		StringTable.GetString(1523045848), StringTable.GetString(1523046450), StringTable.GetString(1523046434), StringTable.GetString(1523046429), StringTable.GetString(1523046402), StringTable.GetString(1523046647), StringTable.GetString(1523046651), StringTable.GetString(1523046638), StringTable.GetString(1523046621), StringTable.GetString(1523046593),
		StringTable.GetString(1523046602), StringTable.GetString(1523046588), StringTable.GetString(1523046566), StringTable.GetString(1523046570), StringTable.GetString(1523046559), StringTable.GetString(1523046528), StringTable.GetString(1523046538), StringTable.GetString(1523047294), StringTable.GetString(1523047266), StringTable.GetString(1523047255),
		StringTable.GetString(1523047259), StringTable.GetString(1523047243), StringTable.GetString(1523047228), StringTable.GetString(1523047200), StringTable.GetString(1523047190), StringTable.GetString(1523047175), StringTable.GetString(1522944367), StringTable.GetString(1523047182), StringTable.GetString(1522990473), StringTable.GetString(1522990303),
		StringTable.GetString(1522990208), StringTable.GetString(1523047414), StringTable.GetString(1523047422), StringTable.GetString(1523047398), StringTable.GetString(1523047406), StringTable.GetString(1523047382), StringTable.GetString(1523047390), StringTable.GetString(1522990768), StringTable.GetString(1522989418), StringTable.GetString(1522989334),
		StringTable.GetString(1522989174), StringTable.GetString(1522989155), StringTable.GetString(1523047366), StringTable.GetString(1522989294), StringTable.GetString(1522989216), StringTable.GetString(1522989827), StringTable.GetString(1522990079), StringTable.GetString(1523047374), StringTable.GetString(1523047350), StringTable.GetString(1523047358),
		StringTable.GetString(1522989671), StringTable.GetString(1523047334), StringTable.GetString(1523047342), StringTable.GetString(1523047320), StringTable.GetString(1523047304), StringTable.GetString(1523047013), StringTable.GetString(1523046999), StringTable.GetString(1523045510), StringTable.GetString(1523046966), StringTable.GetString(1523046974),
		StringTable.GetString(1523046950), StringTable.GetString(1523046958), StringTable.GetString(1523046934), StringTable.GetString(1523046942), StringTable.GetString(1523046918), StringTable.GetString(1523046926), StringTable.GetString(1523047158), StringTable.GetString(1523047166), StringTable.GetString(1522927972), StringTable.GetString(1523047142),
		StringTable.GetString(1523047150), StringTable.GetString(1523047126), StringTable.GetString(1523047134), StringTable.GetString(1523047110), StringTable.GetString(1523047118), StringTable.GetString(1523047094), StringTable.GetString(1522925827), StringTable.GetString(1523047102), StringTable.GetString(1523047078), StringTable.GetString(1523047086),
		StringTable.GetString(1523047062), StringTable.GetString(1523047070), StringTable.GetString(1523047046), StringTable.GetString(1523047054), StringTable.GetString(1523045750), StringTable.GetString(1523045734), StringTable.GetString(1523045736), StringTable.GetString(1523045723), StringTable.GetString(1523044840), StringTable.GetString(1523044815),
		StringTable.GetString(1523044774), StringTable.GetString(1523044759), StringTable.GetString(1523044399), StringTable.GetString(1523044595), StringTable.GetString(1523044521), StringTable.GetString(1523045206), StringTable.GetString(1523045159), StringTable.GetString(1523045189), StringTable.GetString(1523045175), StringTable.GetString(1523045150),
		StringTable.GetString(1523045162), StringTable.GetString(1523045133), StringTable.GetString(1523045362), StringTable.GetString(1523045315), StringTable.GetString(1523045345), StringTable.GetString(1523045331), StringTable.GetString(1523045302), StringTable.GetString(1523045255), StringTable.GetString(1523045285), StringTable.GetString(1523045271),
		StringTable.GetString(1523045258), StringTable.GetString(1523044985), StringTable.GetString(1523044942), StringTable.GetString(1523044972), StringTable.GetString(1523044958), StringTable.GetString(1523044925), StringTable.GetString(1523044887), StringTable.GetString(1523045092), StringTable.GetString(1523044890), StringTable.GetString(1523045108),
		StringTable.GetString(1523045467), StringTable.GetString(1523046032), StringTable.GetString(1523045669), StringTable.GetString(1523045678), StringTable.GetString(1523045861), StringTable.GetString(1523045381), StringTable.GetString(1523045397), StringTable.GetString(1523045952), StringTable.GetString(1523044689), StringTable.GetString(1523044635),
		StringTable.GetString(1523045895), StringTable.GetString(1523045514), StringTable.GetString(1523046180), StringTable.GetString(1523048526), StringTable.GetString(1523034616), StringTable.GetString(1523046308), StringTable.GetString(1523048720), StringTable.GetString(1523048851), StringTable.GetString(1523048736), StringTable.GetString(1523048566),
		StringTable.GetString(1523045644), StringTable.GetString(1523045916), StringTable.GetString(1523048540), StringTable.GetString(1522802023), StringTable.GetString(1523049061), StringTable.GetString(1523050180), StringTable.GetString(1522802079), StringTable.GetString(1523046343), StringTable.GetString(1523046290), StringTable.GetString(1523050443),
		StringTable.GetString(1523046287), StringTable.GetString(1523045994), StringTable.GetString(1523045525), StringTable.GetString(1523045706), StringTable.GetString(1523045933), StringTable.GetString(1523049067), StringTable.GetString(1523045878), StringTable.GetString(1523048489), StringTable.GetString(1523049622), StringTable.GetString(1523045799),
		StringTable.GetString(1523045580), StringTable.GetString(1522999643), StringTable.GetString(1522815032), StringTable.GetString(1523044824), StringTable.GetString(1523044787), StringTable.GetString(1523044566), StringTable.GetString(1523046315), StringTable.GetString(1523045977), StringTable.GetString(1523045460), StringTable.GetString(1523046352),
		StringTable.GetString(1523045834), StringTable.GetString(1523045584), StringTable.GetString(1523046982), StringTable.GetString(1523046467), StringTable.GetString(1523046077), StringTable.GetString(1523049164), StringTable.GetString(1523045086), StringTable.GetString(1523045235), StringTable.GetString(1523045663), StringTable.GetString(1523045867),
		StringTable.GetString(1523045779), StringTable.GetString(1523045775), StringTable.GetString(1523045498), StringTable.GetString(1523045485), StringTable.GetString(1523045454), StringTable.GetString(1523045438), StringTable.GetString(1523045384), StringTable.GetString(1523045607), StringTable.GetString(1523045563), StringTable.GetString(1523044862),
		StringTable.GetString(1523044762), StringTable.GetString(1523044619), StringTable.GetString(1523044468), StringTable.GetString(1523044452), StringTable.GetString(1523044459), StringTable.GetString(1523044446), StringTable.GetString(1523044424), StringTable.GetString(1523044408), StringTable.GetString(1523044370), StringTable.GetString(1523044353),
		StringTable.GetString(1522836489), StringTable.GetString(1523044579), StringTable.GetString(1523044552), StringTable.GetString(1523044543), StringTable.GetString(1523044505), StringTable.GetString(1523046006), StringTable.GetString(1523046270), StringTable.GetString(1523046249), StringTable.GetString(1523046237), StringTable.GetString(1523046208),
		StringTable.GetString(1523046196), StringTable.GetString(1523046165), StringTable.GetString(1523046174), StringTable.GetString(1523046156), StringTable.GetString(1523046393), StringTable.GetString(1523046380), StringTable.GetString(1523046321), StringTable.GetString(1523045991), StringTable.GetString(1523044549), StringTable.GetString(1523044896),
		StringTable.GetString(1523045219), StringTable.GetString(1523045070), StringTable.GetString(1523046048), StringTable.GetString(1523046135), StringTable.GetString(1523044660), StringTable.GetString(1523044492), StringTable.GetString(1523045099), StringTable.GetString(1523046110), StringTable.GetString(1523046023), StringTable.GetString(1523044672),
		StringTable.GetString(1523044670), StringTable.GetString(1523045939), StringTable.GetString(1523044711), StringTable.GetString(1523044655), StringTable.GetString(1523046137), StringTable.GetString(1523046082), StringTable.GetString(1523046027), StringTable.GetString(1522826075), StringTable.GetString(1522875890), StringTable.GetString(1522875663),
		StringTable.GetString(1522816688), StringTable.GetString(1522860845), StringTable.GetString(1522860860), StringTable.GetString(1522875644), StringTable.GetString(1522875401), StringTable.GetString(1522875454), StringTable.GetString(1522875467), StringTable.GetString(1522815487)
	};

	/// <summary>
	/// Initializes a new instance of the <see cref="PostTable"/> class
	/// </summary>
	/// <param name="fontFile">The font file</param>
	/// <param name="font">The font</param>
	internal PostTable(FontFile fontFile, TrueTypeFont font)
		: base(fontFile, font)
	{
		// format 3.0 by default
		formatVersion = new BcdFraction((ushort)3, (ushort)0);
		// A new table starts at format 3.0, which carries no glyph names; HasNoGlyphNames is true
		// until a name map is set.
		this.isFixedPitch = 0;
		glyphIndexByName = new Dictionary<string, uint>();
		glyphNameByIndex = new SortedDictionary<uint, string>();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PostTable"/> class
	/// </summary>
	/// <param name="cH">The layout context</param>
	/// <param name="index">The index</param>
	/// <param name="size">The size</param>
	/// <param name="type">The type</param>
	internal PostTable(LayoutContext cH, uint index, uint size, uint type)
		: base(cH, index, size, type)
	{
		// This constructor and the font-file constructor create empty maps; the one taking
		// glyph names relies on SetGlyphNameMap.
		glyphIndexByName = new Dictionary<string, uint>();
		glyphNameByIndex = new SortedDictionary<uint, string>();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PostTable"/> class with the specified glyph names
	/// </summary>
	/// <param name="fontFile">The font file</param>
	/// <param name="font">The font</param>
	/// <param name="glyphNames">The glyph index by glyph name</param>
	internal PostTable(FontFile fontFile, TrueTypeFont font, Dictionary<string, uint> glyphNames)
		: base(fontFile, font )
	{
		this.isFixedPitch = 0;
		SetGlyphNameMap(glyphNames);
		// Marked as loaded so that later Load calls keep the supplied names instead of reading
		// over them.
		isLoaded = true;
	}

	/// <summary>
	/// Get the table name
	/// </summary>
	public static string GetTableName()
	{
		return StringTable.GetString(1523050977);
	}

	/// <summary>
	/// Gets the format version as a number
	/// </summary>
	/// <returns>The format version</returns>
	public float GetFormatNumber()
	{
		base.Load();
		return this.formatVersion.ToFloat();
	}

	/// <summary>
	/// Gets the format version
	/// </summary>
	/// <returns></returns>
	public BcdFraction GetFormat()
    {
        Load();
        return formatVersion;
    }

	/// <summary>
	/// Gets the italic angle
	/// </summary>
	/// <returns></returns>
	public float GetItalicAngle()
    {
        base.Load();
        return italicAngle;
    }

	/// <summary>
	/// Set the italic angle
	/// </summary>
	/// <param name="angle"></param>
	internal void SetItalicAngle(float angle)
    {
        italicAngle = angle;
    }

	/// <summary>
	/// Gets the underline position
	/// </summary>
	/// <returns></returns>
	public short GetUnderlinePosition()
    {
        base.Load();
        return underlinePosition;
    }

	/// <summary>
	/// Set the underline position
	/// </summary>
	/// <param name="position"></param>
	internal void SetUnderlinePosition(short position)
    {
        underlinePosition = position;
    }

	/// <summary>
	/// Get the underline thickness
	/// </summary>
	/// <returns></returns>
	public short GetUnderlineThickness()
    {
        base.Load();
        return underlineThickness;
    }

	/// <summary>
	/// Set the underline thickness
	/// </summary>
	/// <param name="thickness"></param>
	internal void SetUnderlineThickness(short thickness)
    {
        underlineThickness = thickness;
    }

	/// <summary>
	/// Gets the fixed pitch flag
	/// </summary>
	/// <returns></returns>
	public uint GetIsFixedPitch()
    {
        base.Load();
        return isFixedPitch;
    }

	/// <summary>
	/// Set the fixed pitch flag
	/// </summary>
	/// <param name="flags"></param>
	internal void SetIsFixedPitch(uint flags)
    {
        isFixedPitch = flags;
    }

	/// <summary>
	/// Get the minimum memory usage as a Type 42 font
	/// </summary>
	/// <returns></returns>
	public uint GetMinMemType42()
    {
        base.Load();
        return minMemType42;
    }

	/// <summary>
	/// Gets the maximum memory usage as a Type 42 font
	/// </summary>
	/// <returns></returns>
	public uint GetMaxMemType42()
    {
        base.Load();
        return maxMemType42;
    }

	/// <summary>
	/// Gets the minimum memory usage as a Type 1 font
	/// </summary>
	/// <returns></returns>
	public uint GetMinMemType1()
	{
		base.Load();
		return this.minMemType1;
	}

	/// <summary>
	/// Gets the maximum memory usage as a Type 1 font
	/// </summary>
	/// <returns></returns>
	public uint GetMaxMemType1()
	{
		base.Load();
		return this.maxMemType1;
	}

	/// <summary>
	/// Gets the glyph name
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public string GetGlyphName(uint index)
    {
        base.Load();
        if (glyphNameByIndex.ContainsKey(index) == false)
        {
            // Formats 1.0 and 3.0 fall back to the predefined list by index; other formats use
            // only the names read into the table.
            if (formatVersion.GetNumerator() == (ushort)1 && formatVersion.GetDenominator() == (ushort)0 || formatVersion.GetNumerator() == (ushort)3 && formatVersion.GetDenominator() == (ushort)0)
            {
                // formats 1.0 and 3.0 use the predefined names
                if (index < (uint)standardGlyphNames.Length)
                {
                    return standardGlyphNames[index];
                }
            }
        }
        if (glyphNameByIndex.ContainsKey(index))
        {
            return glyphNameByIndex[index];
        }
        // Indices with no name return the default label text rather than null.
        return Label.GetDefault().GetText();
    }

	/// <summary>
	/// Gets the glyph index of the name
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public uint GetGlyphIndex(string name)
    {
        base.Load();
        if (glyphIndexByName.ContainsKey(name) == false)
        {
            // An unknown name maps to glyph 0, so a missing name cannot be told apart from glyph 0
            // by this result alone.
            return 0;
        }
        return glyphIndexByName[name];
    }

	/// <summary>
	/// Get all glyph indices of the name
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public uint[] GetGlyphIndices(string name)
    {
        base.Load();
        // The duplicate map exists only once a name has occurred twice; otherwise a one-element
        // array is returned, holding 0 when the name is unknown.
        if (glyphIndicesByName != null && glyphIndicesByName.ContainsKey(name))
        {
            return glyphIndicesByName[name];
        }
        uint value = 0;
        if (glyphIndexByName.ContainsKey(name))
            value = glyphIndexByName[name];
        return new uint[] { value };
    }

	/// <summary>
	/// Gets the value indicating whether the table holds no glyph names
	/// </summary>
	/// <returns></returns>
	public bool HasNoGlyphNames()
    {
        base.Load();
        // Format 3.0 counts as having no names even if names were added to the maps.
        return formatVersion.GetNumerator() == (ushort)3 && formatVersion.GetDenominator() == (ushort)0 || glyphIndexByName.Count==0;
    }

	/// <summary>
	/// Reads the fields of the table
	/// </summary>
	/// <param name="reader">The reader</param>
	internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

	/// <summary>
	/// Reads the table body
	/// </summary>
	/// <param name="reader">The reader</param>
	internal override void ReadBody(BigEndianReader5 reader)
    {
        if (reader == null)
        {
            return;
        }
        base.ReadBody(reader);
        // The header fields come in fixed order and sizes: version 4 bytes, angle 4, two 2-byte
        // values, then five 4-byte values, 32 bytes in all.
        reader.Seek(GetDataStart());
        this.formatVersion.FromBytes(reader.ReadBytes(4));
        this.italicAngle = reader.ReadFixed32();
        this.underlinePosition = reader.ReadInt16();
        this.underlineThickness = reader.ReadInt16();
        this.isFixedPitch = reader.ReadUInt32();
        this.minMemType42 = reader.ReadUInt32();
        this.maxMemType42 = reader.ReadUInt32();
        this.minMemType1 = reader.ReadUInt32();
        this.maxMemType1 = reader.ReadUInt32();

        // Format 1.0 ends after the header; its names come from the predefined list in
        // GetGlyphName.
        if (formatVersion.GetNumerator() == 1 && formatVersion.GetDenominator() == 0)
        {
            return;
        }
        if (formatVersion.GetNumerator() == 2 && formatVersion.GetDenominator() == 0)
        {
            uint i;
            UInt16 indexCount = reader.ReadUInt16();
            // A count that differs from the glyph count in the profile is only reported, and
            // reading goes on with the count from this table.
            if (indexCount != GetSource().GetMaxProfile().cmlv())
            {
                ErrorReporter.apdz(StringTable.GetString(1522880831));
            }

            // read glyph name indices
            UInt16[] indexes = new UInt16[indexCount];
            UInt16 maxIndex = 0;
            for (int n = 0; n < indexCount; n++)
            {
                UInt16 index = reader.ReadUInt16();
                // Indices of 0x8000 and up are reported and replaced by 0, so that glyph gets the
                // first predefined name.
                if (index >= 0x8000)
                {
                    ErrorReporter.apdz(string.Format(StringTable.GetString(1522881011), n, index));
                    index = 0;
                }
                indexes[n] = index;
                if (index > maxIndex)
                {
                    maxIndex = index;
                }
            }
            // Indices up to 257 are predefined, so custom strings are needed only above that; a
            // highest index of 260 gives 3 strings for indices 258 to 260.
            int nameCount = maxIndex > 257 ? maxIndex - 257 : 0;
            // read custom glyph names
            string[] names = new string[nameCount];
            int j;
            for (j = 0; j < nameCount; j++)
            {
                byte length = reader.ReadByte();
                // Each name is stored as a Pascal string: one length byte, then that many bytes.
                names[j] = reader.ReadString((int)length, StringTable.GetString(1522884412));
            }
            // copy glyph names to the dictionaries
            for (i = 0; i < indexCount; i++)
            {
                UInt16 index = indexes[i];
                // This skips only indices past the strings that were read; with nameCount 3 the
                // limit is 261.
                if (index >= 257 + nameCount + 1) // no name for this index
                    continue;
                // Indices 0 to 257 select the predefined list, so that list must hold at least 258
                // entries.
                if (index <= 257) // is predefined
                {
                    glyphNameByIndex[i] = standardGlyphNames[index];
                }
                else
                {
                    // Index 258 maps to the first custom name, so 258 - 257 - 1 = 0.
                    glyphNameByIndex[i] = names[index - 257 - 1];
                }
                // A repeated name keeps every index in the duplicate map, while the single map
                // keeps only the last index.
                if (glyphIndexByName.ContainsKey(glyphNameByIndex[i]))
                {
                    AddDuplicateIndex(glyphNameByIndex[i], i);
                }
                glyphIndexByName[glyphNameByIndex[i]] = i;
            }

            return;
        }

        if (formatVersion.GetNumerator() == 2 && formatVersion.GetDenominator() == 20480)
        {
            return;
        }

        if (formatVersion.GetNumerator() == 3 && formatVersion.GetDenominator() == 0)
        {
            return;
        }
        if (formatVersion.GetNumerator() == 4 && formatVersion.GetDenominator() == 0)
        {
            // Format 4.0 has one 16-bit value for every glyph in the profile, and each is turned
            // into a name by formatting.
            for (uint i = 0; i < GetSource().GetMaxProfile().cmlv(); i++)
            {
                glyphNameByIndex[i] = string.Format(StringTable.GetString(1522880945), reader.ReadUInt16());
                glyphIndexByName[glyphNameByIndex[i]] = i;
            }
            return;
        }
    }

	/// <summary>
	/// Writes the table data
	/// </summary>
	/// <param name="data">The table data</param>
	/// <param name="checksum">The checksum</param>
	/// <param name="length">The length</param>
	internal override void ReadDecompressedData(out byte[] data, out uint checksum, out uint length)
    {
        // Only tables held as a stream are rebuilt from the fields here; any other table uses the
        // base implementation.
        if (IsStreamBacked())
        {
            using (MemoryStream sourceStream = new MemoryStream())
            {
                using (ByteSink sourceContainerWriter = new ByteSink(sourceStream, true))
                {
                    sourceContainerWriter.WriteBytes(this.formatVersion.ToBytes());
                    sourceContainerWriter.WriteFixed32(this.italicAngle);
                    sourceContainerWriter.WriteInt16(this.underlinePosition);
                    sourceContainerWriter.WriteInt16(this.underlineThickness);
                    // The five 4-byte header fields go through WriteOffset so the layout matches
                    // the 32-bit reads in ReadBody.
                    sourceContainerWriter.WriteOffset(this.isFixedPitch);
                    sourceContainerWriter.WriteOffset(this.minMemType42);
                    sourceContainerWriter.WriteOffset(this.maxMemType42);
                    sourceContainerWriter.WriteOffset(this.minMemType1);
                    sourceContainerWriter.WriteOffset(this.maxMemType1);
                    // Only format 2.0 writes name data; other formats write only the header.
                    if (formatVersion.GetNumerator() == 2 && formatVersion.GetDenominator() == 0)
                    {
                        WriteGlyphNames(sourceContainerWriter);
                    }

                    PadAndFinish(sourceContainerWriter, sourceStream, out data, out checksum, out length);
                }
            }
            return;
        }
        base.ReadDecompressedData(out data, out checksum, out length);
    }

	private void WriteGlyphNames(ByteSink wH)
    {
        // The count is the glyph count of the font, and slots 0 to count-1 are written; an
        // index missing from the map is written as 0.
        int count = (int)GetSource().GetMaxProfile().cmlv();
        wH.WriteUInt16((UInt16)count);
        List<byte> names = new List<byte>();
        // Custom names are numbered from 258, right after the predefined range, in the order they
        // are written.
        UInt16 index = 258;
        for (uint i = 0; i < count; i++)
        {
            if (glyphNameByIndex.ContainsKey(i) == false)
            {
                wH.WriteUInt16(0);
                continue;
            }
            string name = glyphNameByIndex[i];
            // A name that appears in the predefined list is stored by its list position and adds
            // no string data.
            int predefinedIndex = Array.IndexOf(standardGlyphNames, name);
            if (predefinedIndex != -1)
            {
                wH.WriteUInt16((UInt16)predefinedIndex);
                continue;
            }
            wH.WriteUInt16(index);
            index++;
            // add name length
            names.Add((byte)name.Length);
            if (names.Capacity < names.Count + name.Length)
            {
                names.Capacity += (int)((name.Length) * 10);
            }
            // add glyph name
            foreach (char b in name)
            {
                names.Add((byte)b);
            }

        }
        // When 258 is unchanged no custom name was numbered, so there is no string data to write.
        if ( index != 258 )
        {
            wH.WriteBytes(names.ToArray());
        }
    }

	/// <summary>
	/// The first duplicate stores both the index already in the single map and the new one; later
	/// duplicates extend the array by one.
	/// </summary>
	private void AddDuplicateIndex(string name, uint index)
	{
		if (glyphIndicesByName == null)
		{
			glyphIndicesByName = new Dictionary<string, uint[]>();
		}
		if (glyphIndicesByName.ContainsKey(name) == false)
		{
			glyphIndicesByName[name] = new uint[] { glyphIndexByName[name], index };
			return;
		}
		uint[] indeces = glyphIndicesByName[name];
		Array.Resize(ref indeces, indeces.Length + 1);
		indeces[indeces.Length - 1] = index;
		glyphIndicesByName[name] = indeces;
	}

	/// <summary>
	/// Copies the content of another table
	/// </summary>
	/// <param name="source"></param>
	internal override void AssignFrom(DataBlock4 source)
    {
        if (source == null)
        {
            return;
        }

        PostTable cH2 = source as PostTable;
        if (cH2 == null)
        {
            throw new ExceptionBase(StringTable.GetString(1522880954));
        }

        // The version is cloned so that changing this table's format later cannot affect the
        // source table.
        formatVersion = cH2.GetFormat().Clone() as BcdFraction;
        italicAngle = cH2.GetItalicAngle();
        underlinePosition = cH2.GetUnderlinePosition();
        underlineThickness = cH2.GetUnderlineThickness();
        isFixedPitch = cH2.GetIsFixedPitch();
        minMemType42 = cH2.GetMinMemType42();
        maxMemType42 = cH2.GetMaxMemType42();
        minMemType1 = cH2.GetMinMemType1();
        maxMemType1 = cH2.GetMaxMemType1();
        if (glyphIndexByName != null)
        {
            glyphIndexByName.Clear();
        }
        if (glyphNameByIndex != null)
        {
            glyphNameByIndex.Clear();
        }
        glyphIndicesByName = null;
        // Names are copied only for formats that store them; for 1.0 and 3.0 the maps are left
        // empty and lookups use the predefined list.
        if (formatVersion.GetNumerator() == 2 && formatVersion.GetDenominator() == 0 ||
            formatVersion.GetNumerator() == 2 && formatVersion.GetDenominator() == 20480 ||
            formatVersion.GetNumerator() == 4 && formatVersion.GetDenominator() == 0)
        {
            // copy glyph names
            if (cH2.glyphIndexByName != null)
            {
                if (glyphIndexByName == null)
                {
                    glyphIndexByName = new Dictionary<string, uint>();
                }
                if (glyphNameByIndex == null)
                {
                    glyphNameByIndex = new SortedDictionary<uint, string>();
                }

                foreach (var glyph in cH2.glyphNameByIndex)
                {
                    // The new name map is filled and the name kept for the reverse map and
                    // duplicate check in one step.
                    string name = glyphNameByIndex[glyph.Key] = glyph.Value;
                    if (glyphIndexByName.ContainsKey(name))
                    {
                        AddDuplicateIndex(name, glyph.Key);
                    }

                    glyphIndexByName[name] = glyph.Key;
                }
            }
        }
    }

	internal void SetGlyphNameMap(Dictionary<string, uint> glyphNames)
	{
		// A supplied name map always switches the table to format 2.0, so writing will emit the
		// names.
		formatVersion = new BcdFraction((ushort)2, (ushort)0);
		// The caller's dictionary is used directly rather than copied, so later changes to it show
		// up in this table.
		this.glyphIndexByName = glyphNames;
		this.glyphNameByIndex = new SortedDictionary<uint, string>();
		foreach (var pair in glyphNames)
		{
			// If two names share an index, the one enumerated last wins in the index-to-name map.
			this.glyphNameByIndex[pair.Value] = pair.Key;
		}
	}
}
