/*
 * Keeps a table of tagged fields, each a RecordField with an AccessMode type and a value, and
 * writes them out as one record. The typed getters convert stored values as they read them, and
 * GetColor and GetCertificate replace a raw field with its decoded form so later reads skip the
 * decoding. ComputeSize turns link fields into binary ones and sets the record length, so Write
 * calls it before emitting entries. When the owner is a ConfigHost, tag 50061 in the owner's table
 * carries a link's note from ComputeSize to GetCertificate.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;

internal sealed class TagTable
{
	/// <summary>
	/// Keys are ushort values boxed as objects; boxed keys of different types never match, so a
	/// lookup with an int of the same number finds nothing, which is why every access passes a
	/// ushort.
	/// </summary>
	private Hashtable entries;

	[TrackedAttribute]
	internal object owner;

	internal TagTable(object owner)
	{
		this.owner = owner;
		this.entries = new Hashtable();
	}

	internal void Clear()
	{
		this.entries.Clear();
	}

	internal bool Contains(ushort tag)
	{
		return this.entries.ContainsKey((object)tag);
	}

	/// <summary>
	/// Removes every tag from first to last, both ends included; when first is greater than last
	/// nothing is removed.
	/// </summary>
	internal void RemoveRange(ushort first, ushort last)
	{
		for (ushort tag = first; tag <= last; tag = (ushort)(tag + 1))
		{
			this.entries.Remove((object)tag);
		}
	}

	internal void Remove(ushort tag)
	{
		this.entries.Remove((object)tag);
	}

	/// <summary>
	/// Builds a fresh Hashtable instead of clearing, so the old table object is left untouched;
	/// link values are rebuilt through CellLink.CopyFrom and binary arrays cloned, while values of
	/// other types go into the copies as they are.
	/// </summary>
	internal void CopyFrom(TagTable source)
	{
		this.entries = new Hashtable();
		IEnumerator enumerator = source.entries.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RecordField field = (RecordField)enumerator.Current;
			object value = field.GetFieldValue();
			AccessMode mode = field.GetFieldType();
			if (mode == AccessMode.Link)
			{
				CellLink link = new CellLink();
				link.CopyFrom((CellLink)value, null);
				value = link;
			}
			else if (mode == AccessMode.Binary)
			{
				value = (byte[])((byte[])value).Clone();
			}
			RecordField copy = new RecordField(field.GetTag(), field.GetFieldType(), value);
			this.entries.Add((object)copy.GetTag(), (object)copy);
		}
	}

	internal int Count()
	{
		return this.entries.Count;
	}

	/// <summary>
	/// Write relies on this order: entry slots and their payloads come out in TagComparer order.
	/// </summary>
	internal ArrayList GetSortedEntries()
	{
		ArrayList arrayList = new ArrayList();
		foreach (RecordField item in this.entries.Values)
		{
			arrayList.Add((object)item);
		}
		arrayList.Sort((IComparer)new TagComparer());
		return arrayList;
	}

	/// <summary>
	/// Counts only entries whose type is Complex.
	/// </summary>
	internal int CountFlagged()
	{
		int count = 0;
		foreach (object item in this.entries.Values)
		{
			if (((RecordField)item).GetFieldType() == AccessMode.Complex)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Size is 6 bytes per entry plus the payload of each long value: Complex and Binary count
	/// their array length, String counts two bytes per character plus a two-byte terminator, so one
	/// long "abc" entry gives 6 + 8 = 14.
	/// </summary>
	internal int ComputeSize()
	{
		CellLink link = null;
		int size = this.entries.Count * 6;
		foreach (RecordField field in this.entries.Values)
		{
			if (!field.IsLongValue())
			{
				continue;
			}
			switch (field.GetFieldType())
			{
			case AccessMode.Complex:
				size += ((byte[])field.GetFieldValue()).Length;
				break;
			case AccessMode.Binary:
				size += ((byte[])field.GetFieldValue()).Length;
				break;
			case AccessMode.String:
			{
				string text = (string)field.GetFieldValue();
				size += text.Length * 2 + 2;
				break;
			}
			case AccessMode.Link:
			{
				// A link field is encoded, its first 8 bytes dropped, and the field replaced in
				// place by the Binary remainder, so the table is changed by computing its size.
				link = (CellLink)field.GetFieldValue();
				CertificateEncoder encoder = new CertificateEncoder(link.GetAddress(), string.Empty, link.GetPath(), link);
				int length = encoder.GetSize() - 8;
				byte[] array = new byte[length];
				Array.Copy((Array)encoder.GetBuffer(), 8, (Array)array, 0, length);
				field.SetFieldValue((object)array);
				field.SetFieldType(AccessMode.Binary);
				size += length;
				break;
			}
			}
		}
		// Only the last link met in the loop is checked; its note is stored on the owner as string
		// tag 50061 so GetCertificate can put it back on the decoded link.
		if (this.owner is ConfigHost && link != null && !string.IsNullOrEmpty(link.GetNote()))
		{
			((ConfigHost)this.owner).GetTagTable().Set(50061, AccessMode.String, link.GetNote());
		}
		return size;
	}

	internal RecordField this[ushort tag]
	{
		get
		{
			return (RecordField)this.entries[(object)tag];
		}
	}

	/// <summary>
	/// Only whether flag is zero matters. The tag is cut to its low 14 bits; the unsigned
	/// subtraction makes ids below 325 wrap to large values, so only 325–326, 337 and 341–343 give
	/// true, for example tag 16709 becomes id 325.
	/// </summary>
	internal static bool IsFlagSet(ushort tag, int flag)
	{
		if (flag == 0)
		{
			return false;
		}
		int id = tag & 16383;
		if ((uint)(id - 325) <= 1u || id == 337 || (uint)(id - 341) <= 2u)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null value removes the tag. A uint in Integer mode is stored as int because the readers
	/// unbox with (int), which fails on a boxed uint. An existing field is updated in place, so
	/// references held elsewhere see the new value.
	/// </summary>
	internal void Set(ushort tag, AccessMode mode, object value)
	{
		if (value == null)
		{
			this.Remove(tag);
			return;
		}
		if (mode == AccessMode.Integer && value is uint)
		{
			value = (int)((uint)value);
		}
		RecordField field = this[tag];
		if (field != null)
		{
			field.SetFieldType(mode);
			field.SetFieldValue(value);
			return;
		}
		this.entries.Add((object)tag, (object)new RecordField(tag, mode, value));
	}

	/// <summary>
	/// A Binary field under tag 50050 is decoded once: 8 zero bytes are put in front to undo the 8
	/// removed by ComputeSize, the first imported region replaces the field as a Link, and a note
	/// saved on a ConfigHost with a source is moved back onto it.
	/// </summary>
	internal CellLink GetCertificate()
	{
		RecordField field = this[50050];
		if (field == null)
		{
			return null;
		}
		if (field.GetFieldType() == AccessMode.Binary)
		{
			RegionCollection regions = new RegionCollection(null);
			byte[] array = (byte[])field.GetFieldValue();
			byte[] buffer = new byte[array.Length + 8];
			Buffer.BlockCopy((Array)array, 0, (Array)buffer, 8, array.Length);
			BiffRecordReader.ImportTextObject(regions, buffer);
			field.SetFieldType(AccessMode.Link);
			field.SetFieldValue((object)regions[0]);
			if (this.owner != null && this.owner is ConfigHost)
			{
				ConfigHost host = (ConfigHost)this.owner;
				if (host.GetSource() != null)
				{
					string text = host.GetTagTable().GetString(50061);
					if (!string.IsNullOrEmpty(text))
					{
						regions[0].SetNote(text);
						host.GetTagTable().Remove(50061);
					}
				}
			}
			return regions[0];
		}
		if (field.GetFieldType() != AccessMode.Link)
		{
			return null;
		}
		return (CellLink)field.GetFieldValue();
	}

	internal byte[] GetBytes(ushort tag)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return null;
		}
		if (field.GetFieldType() == AccessMode.Binary)
		{
			return (byte[])field.GetFieldValue();
		}
		return null;
	}

	/// <summary>
	/// Tag 49542 is preferred and 33158 is tried only when 49542 is absent; if 49542 exists but is
	/// not Binary the result is null without checking 33158.
	/// </summary>
	internal byte[] GetKey()
	{
		RecordField field = this[49542];
		if (field == null && (field = this[33158]) == null)
		{
			return null;
		}
		if (field.GetFieldType() == AccessMode.Binary)
		{
			return (byte[])field.GetFieldValue();
		}
		return null;
	}

	/// <summary>
	/// A missing tag gives an empty string but an unsupported type gives null; Binary data is read
	/// as UTF-16 without its last two terminator bytes.
	/// </summary>
	internal string GetString(ushort tag)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return string.Empty;
		}
		switch (field.GetFieldType())
		{
		case AccessMode.String:
			return (string)field.GetFieldValue();
		case AccessMode.Binary:
		{
			byte[] array = (byte[])field.GetFieldValue();
			return Encoding.Unicode.GetString(array, 0, array.Length - 2);
		}
		default:
			return null;
		}
	}

	internal int GetInt(ushort tag, int defaultValue)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return defaultValue;
		}
		object value = field.GetFieldValue();
		if (value is Color)
		{
			// Alpha is dropped: a color with ARGB 0xFF010203 returns 0x010203.
			return ((Color)value).ToArgb() & 16777215;
		}
		return (int)field.GetFieldValue();
	}

	internal bool GetBit(ushort tag, int bit, bool defaultValue)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return defaultValue;
		}
		// The upper 16 bits mark which bits were ever set and the lower 16 hold their values; with
		// 0x00040004 and bit 2 the marker is present and true is returned, with 0x00000004 the
		// default is returned.
		uint bits = (uint)(int)field.GetFieldValue();
		int mask = 1 << bit;
		if ((bits >> 16 & mask) == 0)
		{
			return defaultValue;
		}
		return (bits & mask) != 0;
	}

	/// <summary>
	/// Creates an Integer field of 0 when missing, clears both the marker and the value for the
	/// bit, then sets the marker always and the value only when true: bit 2 gives 0x40004 for true
	/// and 0x40000 for false.
	/// </summary>
	internal void SetBit(ushort tag, int bit, bool value)
	{
		uint mask = (uint)(1 << bit);
		RecordField field = this[tag];
		if (field == null)
		{
			field = new RecordField(tag, AccessMode.Integer, 0);
			this.entries.Add((object)tag, (object)field);
		}
		uint bits = (uint)(int)field.GetFieldValue();
		uint useMask = mask << 16;
		bits &= ~(useMask + mask);
		bits |= (value ? (useMask + mask) : (mask << 16));
		field.SetFieldValue((object)(int)bits);
	}

	internal float GetFloat(ushort tag, float defaultValue)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return defaultValue;
		}
		int fixedValue = (int)field.GetFieldValue();
		// 16.16 fixed point; the arithmetic shift keeps negatives right, so -98304 gives -2 +
		// 32768/65536 = -1.5.
		return (float)(fixedValue >> 16) + (float)(fixedValue & 65535) / 65536f;
	}

	internal void SetFloat(ushort tag, float value)
	{
		int whole = (int)value;
		// For 1.5 the whole part 1 becomes 65536 and the fraction 0.5 becomes 32768, giving 98304,
		// stored as Integer.
		int fixedValue = (whole << 16) + (int)((value - (float)whole) * 65536f);
		this.Set(tag, AccessMode.Integer, fixedValue);
	}

	internal static int ToFixed(float value)
	{
		int whole = (int)value;
		return (whole << 16) + (int)((value - (float)whole) * 65536f);
	}

	internal static float FromFixed(int value)
	{
		return (float)(value >> 16) + (float)(value & 65535) / 65536f;
	}

	internal Workbook3 ResolveProvider()
	{
		if (this.owner is ConfigHost)
		{
			return ((ConfigHost)this.owner).GetContainer().GetWorkbook();
		}
		if (this.owner is FillFormatCore)
		{
			return ((FillFormatCore)this.owner).Owner.Parent.GetWorkbook();
		}
		return null;
	}

	internal Color GetColor(ushort tag, Color defaultColor)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return defaultColor;
		}
		if (field.GetFieldType() == AccessMode.Color)
		{
			return (Color)field.GetFieldValue();
		}
		int value = (int)field.GetFieldValue();
		Color color = defaultColor;
		// The top byte chooses the decoding: 0, 2 and 4 take R, G and B from the low three bytes,
		// so 0x000000FF is red; 1 and 8 look up a palette index in the low 24 bits; the decoded
		// color is cached as Color, other kinds return the default uncached.
		int kind = value >> 24 & 255;
		switch (kind)
		{
		case 0:
		case 2:
		case 4:
			color = Color.FromArgb(value & 255, value >> 8 & 255, value >> 16 & 255);
			field.SetFieldValue((object)color);
			field.SetFieldType(AccessMode.Color);
			break;
		case 1:
		case 8:
			color = this.ResolveProvider().GetPalette().GetColor(value & 16777215);
			if (!color.IsEmpty)
			{
				field.SetFieldValue((object)color);
				field.SetFieldType(AccessMode.Color);
				break;
			}
			return defaultColor;
		default:
			return defaultColor;
		}
		return color;
	}

	/// <summary>
	/// A missing tag counts as default; a raw value counts as default for palette kinds 1 and 8
	/// with index 64 or more and for kind 16.
	/// </summary>
	internal bool IsDefaultColor(ushort tag)
	{
		RecordField field = this[tag];
		if (field == null)
		{
			return true;
		}
		if (field.GetFieldType() == AccessMode.Color)
		{
			return ColorHelper.IsAutomatic((Color)field.GetFieldValue());
		}
		int value = (int)field.GetFieldValue();
		switch (value >> 24 & 255)
		{
		case 1:
		case 8:
			return (value & 16777215) >= 64;
		case 16:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Writes an 8-byte header: a 16-bit word of 3 with the entry count shifted left by four (5
	/// entries give 83), two fixed bytes chosen by tertiary, and the 32-bit size; then one 6-byte
	/// slot per entry and all payloads after the slots. Returns size + 8.
	/// </summary>
	internal int Write(CellData cell, byte[] buffer, int offset, bool tertiary)
	{
		RecordField field = null;
		Array.Copy((Array)BitConverter.GetBytes((ushort)(3 | (int)((ushort)(this.Count() << 4)))), 0, (Array)buffer, offset, 2);
		if (tertiary)
		{
			buffer[offset + 2] = 34;
			buffer[offset + 3] = 241;
		}
		else
		{
			buffer[offset + 2] = 11;
			buffer[offset + 3] = 240;
		}
		// Must run before GetSortedEntries and the loop, since it turns Link fields into Binary
		// and the loop has no Link case.
		int size = this.ComputeSize();
		Array.Copy((Array)BitConverter.GetBytes(size), 0, (Array)buffer, offset + 4, 4);
		offset += 8;
		ArrayList arrayList = this.GetSortedEntries();
		// Payloads start right after the last slot and are appended in the same order as the
		// slots.
		int dataOffset = offset + arrayList.Count * 6;
		IEnumerator enumerator = arrayList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				field = (RecordField)enumerator.Current;
				byte[] bytes = BitConverter.GetBytes((ushort)field.GetTag());
				Array.Copy((Array)bytes, 0, (Array)buffer, offset, 2);
				switch (field.GetFieldType())
				{
				case AccessMode.Color:
				{
					Color color = (Color)field.GetFieldValue();
					// An automatic color writes 8 in the slot's last byte, plus 64 in its first
					// value byte for tag 448; other colors write R, G and B and leave the last
					// byte as it was.
					if (ColorHelper.IsAutomatic(color))
					{
						if (field.GetTag() == 448)
						{
							buffer[offset + 2] = 64;
						}
						buffer[offset + 5] = 8;
					}
					else
					{
						buffer[offset + 2] = color.R;
						buffer[offset + 3] = color.G;
						buffer[offset + 4] = color.B;
					}
					break;
				}
				case AccessMode.Integer:
				{
					// Tag 4 holds a fixed-point angle that is mirrored when exactly one flip is
					// set: 30 becomes -30, then 330.
					if (field.GetTag() == 4)
					{
						double angle = TagTable.FromFixed((int)field.GetFieldValue());
						if (cell != null && cell.IsFlippedHorizontally() ^ cell.IsFlippedVertically())
						{
							angle = 0.0 - angle;
							if (angle < 0.0)
							{
								angle += 360.0;
							}
						}
						int fixedAngle = TagTable.ToFixed((float)angle);
						ValueConverter.WriteInt32(buffer, offset + 2, fixedAngle);
						break;
					}
					int value = ValueConverter.ToInt32FromObject(field.GetFieldValue());
					ValueConverter.WriteInt32(buffer, offset + 2, value);
					break;
				}
				case AccessMode.Binary:
				{
					byte[] array2 = (byte[])field.GetFieldValue();
					Array.Copy((Array)BitConverter.GetBytes(array2.Length), 0, (Array)buffer, offset + 2, 4);
					Array.Copy((Array)array2, 0, (Array)buffer, dataOffset, array2.Length);
					dataOffset += array2.Length;
					break;
				}
				case AccessMode.String:
				{
					byte[] bytes2 = Encoding.Unicode.GetBytes((string)field.GetFieldValue());
					// The written length and dataOffset both include two bytes past the text that
					// this loop does not write, matching the two extra bytes ComputeSize counts.
					Array.Copy((Array)BitConverter.GetBytes(bytes2.Length + 2), 0, (Array)buffer, offset + 2, 4);
					Array.Copy((Array)bytes2, 0, (Array)buffer, dataOffset, bytes2.Length);
					dataOffset += bytes2.Length + 2;
					break;
				}
				case AccessMode.Complex:
				{
					byte[] array = (byte[])field.GetFieldValue();
					// Tag 49477 with exactly 6 bytes writes a single 6 in the slot; otherwise the
					// slot holds the length minus 6, and the whole array is copied either way.
					if (field.GetTag() == 49477 && array.Length == 6)
					{
						buffer[offset + 2] = 6;
					}
					else
					{
						Array.Copy((Array)BitConverter.GetBytes(array.Length - 6), 0, (Array)buffer, offset + 2, 4);
					}
					Array.Copy((Array)array, 0, (Array)buffer, dataOffset, array.Length);
					dataOffset += array.Length;
					break;
				}
				default:
					break;
				}
				offset += 6;
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return size + 8;
	}
}
