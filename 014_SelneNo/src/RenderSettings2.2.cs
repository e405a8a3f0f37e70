/// <summary>
/// Keeps ten named records in a dictionary and exposes typed getters and setters over them: six
/// integer header values, an enabled flag, a color group, a level and a label. The constructor
/// builds every record, then applies defaults through the setters, which check ranges before
/// writing. The group's three channel records are also held in fields so that packed-color access
/// reaches their weights directly. ReadFields serializes everything to the stream. ReplaceEntry
/// swaps in a record of the same name and type, and rebinds the channel fields when the color group
/// is replaced.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class RenderSettings2 : BinaryRecordBase
{
	/// <summary>
	/// Each channel field refers to a record that was put into, or taken from, the color group
	/// entry. CreateColorGroup sets these fields at construction, and ApplyColorGroup replaces
	/// them.
	/// </summary>
	[Serialized]
	private EmfPlusDoubleRecord redChannel;
	[Serialized]
	private EmfPlusDoubleRecord greenChannel;
	[Serialized]
	private EmfPlusDoubleRecord blueChannel;
	/// <summary>
	/// The order here sets the write order in ReadFields. Indexes 0 to 5 are integer header
	/// records, 6 is the flag, 7 the color group, 8 the level and 9 the label.
	/// </summary>
	private readonly string[] keys = new string[10]
	{
		StringTable.GetString(1522726936),
		StringTable.GetString(1522724294),
		StringTable.GetString(1522726925),
		StringTable.GetString(1522727562),
		StringTable.GetString(1522727158),
		StringTable.GetString(1522726271),
		StringTable.GetString(1522724299),
		StringTable.GetString(1522724281),
		StringTable.GetString(1522724265),
		StringTable.GetString(1522724250)
	};
	/// <summary>
	/// Only InitializeEntries adds keys, and ReplaceEntry refuses unknown ones, so the dictionary
	/// holds exactly these ten.
	/// </summary>
	[Serialized]
	private System.Collections.Generic.Dictionary<string, WmfObjectBase> entries = new System.Collections.Generic.Dictionary<string, WmfObjectBase>(10);
	/// <summary>
	/// InitializeEntries must run first, because every setter looks its record up in entries. The
	/// keys array is already filled, because field initializers run before the constructor body.
	/// </summary>
	[DefaultConstructor]
	public RenderSettings2()
	{
		InitializeEntries();
		SetValueOne(40);
		SetValueTwo(60);
		SetValueThree(40);
		SetValueFour(60);
		SetValueFive(20);
		SetValueSix(80);
		SetEnabled(false);
		SetLevel(0);
		SetLabel(StringTable.GetString(1522870152));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetVersion()
	{
		return 1651275624;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetReserved()
	{
		return 4;
	}

	public int GetValueOne()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522726936)]).GetHeaderFlags();
	}

	/// <summary>
	/// Rejects values outside -200 to 300 inclusive before touching the record, so a failed call
	/// leaves the old value in place. For example, 300 is stored and 301 throws. The other five
	/// header setters use the same range.
	/// </summary>
	public void SetValueOne(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522723940), StringTable.GetString(1522723945));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522726936)]).SetHeaderFlags(value);
	}

	public int GetValueTwo()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522724294)]).GetHeaderFlags();
	}

	public void SetValueTwo(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522723877), StringTable.GetString(1522723886));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522724294)]).SetHeaderFlags(value);
	}

	public int GetValueThree()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522726925)]).GetHeaderFlags();
	}

	public void SetValueThree(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724071), StringTable.GetString(1522724072));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522726925)]).SetHeaderFlags(value);
	}

	public int GetValueFour()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522727562)]).GetHeaderFlags();
	}

	public void SetValueFour(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724006), StringTable.GetString(1522724011));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522727562)]).SetHeaderFlags(value);
	}

	public int GetValueFive()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522727158)]).GetHeaderFlags();
	}

	public void SetValueFive(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724710), StringTable.GetString(1522724715));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522727158)]).SetHeaderFlags(value);
	}

	public int GetValueSix()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522726271)]).GetHeaderFlags();
	}

	public void SetValueSix(int value)
	{
		if (value < -200 || value > 300)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724646), StringTable.GetString(1522724651));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522726271)]).SetHeaderFlags(value);
	}

	public bool IsEnabled()
	{
		return ((FillStyleRecord)entries[StringTable.GetString(1522724299)]).GetFlag();
	}

	public void SetEnabled(bool value)
	{
		((FillStyleRecord)entries[StringTable.GetString(1522724299)]).SetFlag(value);
	}

	/// <summary>
	/// Derived from the three channel weights rather than stored, so changing a channel changes
	/// this result.
	/// </summary>
	public int GetPackedColor()
	{
		return GetPackedColorValue();
	}

	public void SetPackedColor(int value)
	{
		SetPackedColorValue(value);
	}

	public int GetLevel()
	{
		return ((HeaderRecord2)entries[StringTable.GetString(1522724265)]).GetHeaderFlags();
	}

	/// <summary>
	/// Only a lower bound applies, so 0 and any positive value are accepted.
	/// </summary>
	public void SetLevel(int value)
	{
		if (value < 0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724835), StringTable.GetString(1522724820));
		}
		((HeaderRecord2)entries[StringTable.GetString(1522724265)]).SetHeaderFlags(value);
	}

	public string GetLabel()
	{
		return ((StringRecordObject)entries[StringTable.GetString(1522724250)]).GetText();
	}

	public void SetLabel(string value)
	{
		((StringRecordObject)entries[StringTable.GetString(1522724250)]).SetText(value);
	}

	/// <summary>
	/// Starts at 22, adds GetMinPayloadSize of each non-null record, then aligns up. For example,
	/// payloads totalling 100 give 122 before alignment.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFlags()
	{
		int size = 22;
		if (entries != null)
		{
			foreach (WmfObjectBase value in entries.Values)
			{
				if (value != null)
				{
					size += value.GetMinPayloadSize();
				}
			}
		}
		size = Alignment.AlignUp(size);
		return size;
	}

	internal double GetRedChannel()
	{
		return redChannel.GetWeight();
	}

	internal void SetRedChannel(double value)
	{
		// The range is 0 to 256 inclusive; GetPackedColorValue holds a weight that rounds to 256
		// at 255.
		if (value < 0.0 || value > 256.0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724781), StringTable.GetString(1522724758));
		}
		redChannel.SetWeight(value);
	}

	internal double GetGreenChannel()
	{
		return greenChannel.GetWeight();
	}

	internal void SetGreenChannel(double value)
	{
		if (value < 0.0 || value > 256.0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724456), StringTable.GetString(1522724445));
		}
		greenChannel.SetWeight(value);
	}

	internal double GetBlueChannel()
	{
		return blueChannel.GetWeight();
	}

	internal void SetBlueChannel(double value)
	{
		if (value < 0.0 || value > 256.0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522724369), StringTable.GetString(1522724378));
		}
		blueChannel.SetWeight(value);
	}

	/// <summary>
	/// Calls WriteSignature and remembers the position. It then writes a big-endian 16, a Unicode
	/// name, a class id and the entry count, followed by each record in keys order, and finally
	/// pads from the remembered position. Each key must still be present in entries, or the lookup
	/// throws KeyNotFoundException.
	/// </summary>
	public override void ReadFields(SelneNo.StreamContainer stream, int length)
	{
		WriteSignature(stream);
		long position = stream.Position;
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
		PsdStrings.WriteUnicodeString(stream, StringTable.GetString(1523033245));
		PrefixedValue classId = new PrefixedValue(StringTable.GetString(1522930163));
		classId.WriteTo(stream);
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(entries.Count));
		foreach (string key in keys)
		{
			entries[key].WriteRecord(stream);
		}
		Alignment.PadToAlignment(stream, position);
	}

	/// <summary>
	/// The record's name must match an existing key, and its runtime type must match the current
	/// record's type. Otherwise PsdFormatException2 is thrown with the key appended and nothing
	/// changes. A color group is first checked by ApplyColorGroup, which can throw before the swap.
	/// </summary>
	internal void ReplaceEntry(WmfObjectBase entry)
	{
		string key = entry.GetHandler().GetText();
		if (!entries.ContainsKey(key) || entries[key].GetType() != entry.GetType())
		{
			throw new PsdFormatException2(StringTable.GetString(1522724575) + key);
		}
		if (entry is NamedGroupRecord && key == StringTable.GetString(1522724281))
		{
			ApplyColorGroup((NamedGroupRecord)entry);
		}
		entries[key] = entry;
	}

	private void CreateColorGroup(double red, double green, double blue)
	{
		// The three child records reuse the names of keys 0, 2 and 4. They live inside the group
		// rather than in entries, so AddEntry does not collide with the header records that carry
		// those names.
		EmfPlusDoubleRecord redRecord = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522726936)));
		redRecord.SetWeight(red);
		redChannel = redRecord;
		EmfPlusDoubleRecord greenRecord = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522726925)));
		greenRecord.SetWeight(green);
		greenChannel = greenRecord;
		EmfPlusDoubleRecord blueRecord = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522727158)));
		blueRecord.SetWeight(blue);
		blueChannel = blueRecord;
		WmfObjectBase[] children = new WmfObjectBase[3] { redChannel, greenChannel, blueChannel };
		NamedGroupRecord group = new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522724281)), new PrefixedValue(StringTable.GetString(1522727802)), StringTable.GetString(1523033245), children);
		AddEntry(group);
	}

	/// <summary>
	/// Scans the group's children and skips records of other types; if two children share a channel
	/// name, the later one wins. All three channels must be found, or PsdFormatException2 is thrown
	/// with the group's name and the fields stay as they were.
	/// </summary>
	private void ApplyColorGroup(NamedGroupRecord group)
	{
		EmfPlusDoubleRecord red = null;
		EmfPlusDoubleRecord green = null;
		EmfPlusDoubleRecord blue = null;
		foreach (WmfObjectBase child in group.GetChildren())
		{
			if (!(child is EmfPlusDoubleRecord))
			{
				continue;
			}
			string key = child.GetHandler().GetText();
			if (key == StringTable.GetString(1522726936))
			{
				red = (EmfPlusDoubleRecord)child;
			}
			else if (key == StringTable.GetString(1522726925))
			{
				green = (EmfPlusDoubleRecord)child;
			}
			else if (key == StringTable.GetString(1522727158))
			{
				blue = (EmfPlusDoubleRecord)child;
			}
		}
		if (red == null || green == null || blue == null)
		{
			throw new PsdFormatException2(StringTable.GetString(1522724514) + group.PrimaryData().GetText());
		}
		redChannel = red;
		greenChannel = green;
		blueChannel = blue;
		entries[StringTable.GetString(1522724281)] = group;
	}

	private int GetPackedColorValue()
	{
		// Each weight is rounded and then cast to a byte. For example, 225.4 gives 225, and a
		// weight that rounds to 256 is held at 255 before the cast.
		byte red = (byte)System.Math.Min(255.0, System.Math.Round(redChannel.GetWeight()));
		byte green = (byte)System.Math.Min(255.0, System.Math.Round(greenChannel.GetWeight()));
		byte blue = (byte)System.Math.Min(255.0, System.Math.Round(blueChannel.GetWeight()));
		return ColorConverter.PackArgb(red, green, blue, 255);
	}

	/// <summary>
	/// Alpha is unpacked but not used. Each byte is 0 to 255, which lies inside the 0 to 256 range
	/// the channel setters accept, so these calls cannot fail the range check.
	/// </summary>
	private void SetPackedColorValue(int color)
	{
		byte red;
		byte green;
		byte blue;
		byte alpha;
		ColorConverter.UnpackArgb(color, out red, out green, out blue, out alpha);
		SetRedChannel(red);
		SetGreenChannel(green);
		SetBlueChannel(blue);
	}

	/// <summary>
	/// Adds records in keys order: six header records, the flag, the color group with weights 225,
	/// 211 and 179, the level, and then the label with its default text. Dictionary.Add throws on a
	/// repeated name.
	/// </summary>
	private void InitializeEntries()
	{
		for (int index = 0; index < 6; index++)
		{
			string key = keys[index];
			AddEntry(new HeaderRecord2(new PrefixedValue(key)));
		}
		AddEntry(new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522724299))));
		CreateColorGroup(225.0, 211.0, 179.0);
		AddEntry(new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522724265))));
		StringRecordObject label = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522724250)));
		label.SetText(StringTable.GetString(1522685818));
		AddEntry(label);
	}

	private void AddEntry(WmfObjectBase entry)
	{
		entries.Add(entry.GetHandler().GetText(), entry);
	}
}
