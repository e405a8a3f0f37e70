/*
 * Holds several unrelated helpers that share a namespace. ColorEntryEncoder packs a PixelEntry's
 * color, style, weight and automatic flag into a 12-byte payload, using ColorDefaults to turn a
 * color into a palette index. SongLoader fills a CalcContext from a ResourceFolder in a fixed
 * order. It first parses a stream of binary records that set the text encoding and create
 * channels, then reads key=value text sections that find those channels by name, and finally
 * copies each channel's named stream into its Data. DoubleList is a growable array of doubles, and
 * UnicodeBlock and ScopedNode are thin wrappers over their base types.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Aspose.Cells.GridDesktop;

/// <summary>
/// Every method writes into the inherited payload buffer. Bytes 0-2 hold RGB, byte 4 the style,
/// bytes 6-7 the weight or a 255 pair, byte 8 status bits and byte 10 a palette index. Each method
/// overwrites only some of these bytes, so the rest keep whatever the constructor or an earlier
/// call left there.
/// </summary>
internal sealed class ColorEntryEncoder : PayloadRecord
{
	/// <summary>
	/// Maps colors to palette indices, first by exact match (FindIndex) and then by the closest
	/// match (FindClosestIndex).
	/// </summary>
	private ColorDefaults colorDefaults;

	/// <summary>
	/// Holds the entry most recently passed to either Update method.
	/// </summary>
	private PixelEntry entry;

	internal ColorEntryEncoder(ColorDefaults defaults)
	{
		colorDefaults = defaults;
		SetKind(4103);
		SetSize(12);
		payload = new byte[12];
		payload[6] = byte.MaxValue;
		payload[7] = byte.MaxValue;
		payload[8] = 9;
		payload[10] = 77;
	}

	/// <summary>
	/// The ApplyState methods set fixed byte values and leave every other byte alone. For example,
	/// ApplyStateFour changes only the status byte and the index byte and keeps the current RGB and
	/// style.
	/// </summary>
	internal void ApplyStateOne()
	{
		payload[0] = 128;
		payload[1] = 128;
		payload[2] = 128;
		payload[6] = 0;
		payload[7] = 0;
		payload[8] = 0;
		payload[10] = 23;
	}

	internal void ApplyStateTwo()
	{
		payload[6] = 0;
		payload[7] = 0;
		payload[8] = 1;
		payload[10] = 79;
	}

	internal void ApplyStateThree()
	{
		payload[4] = 5;
		payload[8] = 8;
		payload[10] = 77;
	}

	internal void ApplyStateFour()
	{
		payload[8] = 0;
		payload[10] = 79;
	}

	/// <summary>
	/// A hidden entry resets the style, weight, status and index bytes and returns early, leaving
	/// RGB as it was. Otherwise the index comes from an exact or closest palette match, or a fixed
	/// 77/9 pair for an automatic entry with an empty color, or a position derived from index. The
	/// style and weight then follow, and bit 0 of byte 8 mirrors IsAutomatic.
	/// </summary>
	internal void UpdateFromEntry(PixelEntry source, int index)
	{
		entry = source;
		if (!entry.IsVisible())
		{
			payload[4] = 5;
			payload[6] = byte.MaxValue;
			payload[7] = byte.MaxValue;
			payload[8] = 8;
			payload[10] = 77;
			return;
		}
		if (!ColorHelper.IsEmpty(entry.GetColor()))
		{
			int num = colorDefaults.FindIndex(entry.GetColor());
			// When there is no exact match, the closest index is stored without checking for -1,
			// so a -1 becomes 255 after the byte cast.
			if (num != -1)
			{
				payload[0] = entry.GetColor().R;
				payload[1] = entry.GetColor().G;
				payload[2] = entry.GetColor().B;
				payload[10] = (byte)num;
				payload[8] = 0;
			}
			else
			{
				Color color = entry.GetColor();
				num = colorDefaults.FindClosestIndex(color);
				payload[0] = entry.GetColor().R;
				payload[1] = entry.GetColor().G;
				payload[2] = entry.GetColor().B;
				payload[10] = (byte)num;
				payload[8] = 0;
			}
		}
		else if (source.IsAutomatic())
		{
			payload[0] = 0;
			payload[1] = 0;
			payload[2] = 0;
			payload[10] = 77;
			payload[8] = 9;
		}
		else
		{
			// The index wraps into the range 0-55, offset by 32. For example, index 30 gives
			// (32+30)%56 = 6 and index 3 gives 35. RGB is not written on this path.
			int num2 = (32 + index) % 56;
			payload[10] = (byte)num2;
			payload[8] = 0;
		}
		payload[4] = (byte)entry.GetStyle();
		// With no weight, bytes 6 and 7 are both 255. Otherwise byte 6 holds the weight's low byte
		// and byte 7 is 0.
		if (entry.GetWeight() == PaletteIndex.None)
		{
			payload[6] = byte.MaxValue;
			payload[7] = byte.MaxValue;
		}
		else
		{
			payload[6] = (byte)entry.GetWeight();
			payload[7] = 0;
		}
		// Only bit 0 is set or cleared, so the value 9 written on the automatic-empty path stays
		// 9.
		if (entry.IsAutomatic())
		{
			payload[8] |= 1;
			return;
		}
		payload[8] &= 254;
	}

	/// <summary>
	/// Works like UpdateFromEntry with four differences. A hidden entry does not return early. An
	/// empty color always gives black with 77/9, whether or not the entry is automatic. A -1
	/// closest match leaves RGB and the index untouched. When flagged is true, byte 8 is replaced
	/// by 4 whenever a palette color is found, the entry is hidden or the style is non-zero.
	/// </summary>
	internal void UpdateFromEntryFlagged(PixelEntry source, bool flagged)
	{
		entry = source;
		if (!ColorHelper.IsEmpty(entry.GetColor()))
		{
			Color color = entry.GetColor();
			int num = colorDefaults.FindIndex(color);
			if (num != -1)
			{
				payload[0] = entry.GetColor().R;
				payload[1] = entry.GetColor().G;
				payload[2] = entry.GetColor().B;
				payload[10] = (byte)num;
				// Keeps only the low three status bits before the flagged override.
				payload[8] &= 7;
				if (flagged)
				{
					payload[8] = 4;
				}
			}
			else
			{
				num = colorDefaults.FindClosestIndex(color);
				if (num != -1)
				{
					payload[0] = entry.GetColor().R;
					payload[1] = entry.GetColor().G;
					payload[2] = entry.GetColor().B;
					payload[10] = (byte)num;
					payload[8] &= 7;
					if (flagged)
					{
						payload[8] = 4;
					}
				}
			}
		}
		else
		{
			payload[0] = 0;
			payload[1] = 0;
			payload[2] = 0;
			payload[10] = 77;
			payload[8] = 9;
		}
		payload[4] = (byte)entry.GetStyle();
		if (!entry.IsVisible())
		{
			payload[4] = 5;
			if (flagged)
			{
				payload[8] = 4;
			}
		}
		// For example, a flagged entry with style 2 that is also automatic ends with byte 8 equal
		// to 5, after the bit-0 step below.
		if (payload[4] != 0 && flagged)
		{
			payload[8] = 4;
		}
		if (entry.GetWeight() == PaletteIndex.None)
		{
			payload[6] = byte.MaxValue;
			payload[7] = byte.MaxValue;
		}
		else
		{
			payload[6] = (byte)entry.GetWeight();
			payload[7] = 0;
		}
		if (entry.IsAutomatic())
		{
			payload[8] |= 1;
			return;
		}
		payload[8] &= 254;
	}

	internal void ClearStatusByte()
	{
		payload[8] = 0;
	}
}
/// <summary>
/// The constructor takes one sub-folder out of root: it keeps a reference and removes the entry.
/// Each reader below also removes every stream it consumes from its folder.
/// </summary>
internal sealed class SongLoader
{
	private ResourceFolder projectFolder;

	private ResourceFolder rootFolder;

	private CalcContext context;

	private byte[] recordData;

	private int recordId;

	private int recordSize;

	/// <summary>
	/// Starts at 1252 and is replaced whenever a record 3 is read.
	/// </summary>
	private int codePage = 1252;

	/// <summary>
	/// Reused for each record's header: a 2-byte id followed by a 4-byte declared size.
	/// </summary>
	private byte[] header = new byte[6];

	internal SongLoader(CalcContext calcContext, ResourceFolder root)
	{
		context = calcContext;
		rootFolder = root;
		projectFolder = root.GetFolder(StringPool.Lookup(-188243704));
		root.Remove(StringPool.Lookup(-188243704));
	}

	/// <summary>
	/// The order matters. ReadBinaryRecords sets TextEncoding and creates the channels that
	/// ReadTextSections and LoadEmbeddedBlobs then look up by Name or StreamName.
	/// </summary>
	internal void Load()
	{
		RemoveObsoleteEntry();
		ReadBinaryRecords();
		ReadTextSections();
		LoadEmbeddedBlobs();
		if (codePage == 0)
		{
			context.TextEncoding = System.Text.Encoding.GetEncoding(1252);
		}
	}

	/// <summary>
	/// Reads the declared size from header bytes 2-5 and rejects a negative size or one larger than
	/// what remains in the stream. It then reads size plus extra bytes into a new recordData.
	/// </summary>
	private void ReadRecord(System.IO.Stream stream, int extra)
	{
		recordSize = System.BitConverter.ToInt32(header, 2);
		if (recordSize < 0 || recordSize > stream.Length - stream.Position)
		{
			throw new System.IO.InvalidDataException();
		}
		recordData = new byte[recordSize + extra];
		stream.Read(recordData, 0, recordData.Length);
	}

	/// <summary>
	/// channel and instrument act as cursors: each record that follows applies to the most recently
	/// created one. The loop ends when a full 6-byte header can no longer be read, or earlier at a
	/// zero-count record 15.
	/// </summary>
	internal void ReadBinaryRecords()
	{
		System.IO.Stream stream = projectFolder.GetStream(StringPool.Lookup(-187869990));
		projectFolder.Remove(StringPool.Lookup(-187869990));
		stream = ManifestWriter2.CreateReadStream(stream, 0);
		stream.Seek(0L, System.IO.SeekOrigin.Begin);
		context.GetInstruments().Clear();
		int remaining = 0;
		ChannelDef channel = null;
		InstrumentDef instrument = null;
		while (stream.Read(header, 0, 6) == 6)
		{
			recordId = System.BitConverter.ToUInt16(header, 0);
			// Record 9 is read with 2 bytes beyond its declared size. For example, a declared size
			// of 4 reads 6 bytes, so the Int16 at offset 4 is present.
			int extra = ((recordId == 9) ? 2 : 0);
			ReadRecord(stream, extra);
			switch (recordId)
			{
			case 1:
				context.SystemKind = (ModuleType)recordData[0];
				break;
			case 3:
				codePage = System.BitConverter.ToUInt16(recordData, 0);
				// Every later ANSI string record decodes with this encoding; records read before
				// it use whatever encoding the context already had.
				context.TextEncoding = System.Text.Encoding.GetEncoding(codePage);
				break;
			case 4:
				context.ProjectName = context.TextEncoding.GetString(recordData);
				break;
			case 5:
				context.DocString = context.TextEncoding.GetString(recordData);
				break;
			case 64:
				// The Unicode-string record ids (64, 60, 62, 71, 50, 72) write the same properties
				// as their ANSI counterparts, so whichever record comes later wins.
				context.DocString = System.Text.Encoding.Unicode.GetString(recordData);
				break;
			case 6:
				context.HelpFile = context.TextEncoding.GetString(recordData);
				break;
			case 61:
				context.HelpFileSecondary = context.TextEncoding.GetString(recordData);
				break;
			case 7:
				context.HelpContext = System.BitConverter.ToInt32(recordData, 0);
				break;
			case 8:
				context.LibFlags = System.BitConverter.ToInt32(recordData, 0);
				break;
			case 9:
				context.MajorVersion = System.BitConverter.ToInt32(recordData, 0);
				context.MinorVersion = System.BitConverter.ToInt16(recordData, 4);
				break;
			case 12:
				context.Constants = context.TextEncoding.GetString(recordData);
				break;
			case 60:
				context.Constants = System.Text.Encoding.Unicode.GetString(recordData);
				break;
			case 22:
				instrument = new InstrumentDef();
				context.GetInstruments().Add(instrument);
				instrument.SetName(context.TextEncoding.GetString(recordData));
				break;
			case 62:
				// Reuses the current instrument and creates one only when no instrument record
				// came before it.
				if (instrument == null)
				{
					instrument = new InstrumentDef();
					context.GetInstruments().Add(instrument);
				}
				instrument.SetName(System.Text.Encoding.Unicode.GetString(recordData));
				break;
			case 13:
				instrument.Kind = SampleKind.Registered;
				// The record holds a 4-byte length followed by that many encoded bytes.
				int libIdLength = System.BitConverter.ToInt32(recordData, 0);
				instrument.LibId = context.TextEncoding.GetString(recordData, 4, libIdLength);
				break;
			case 51:
				instrument.Kind = SampleKind.Control;
				instrument.LibId = context.TextEncoding.GetString(recordData);
				break;
			case 47:
			{
				instrument.Kind = SampleKind.Control;
				int length = System.BitConverter.ToInt32(recordData, 0);
				instrument.SecondaryLibId = context.TextEncoding.GetString(recordData, 4, length);
				break;
			}
			case 48:
			{
				instrument.Kind = SampleKind.Control;
				int length = System.BitConverter.ToInt32(recordData, 0);
				instrument.ExtendedLibId = context.TextEncoding.GetString(recordData, 4, length);
				// Layout after the string: 6 skipped bytes, a 16-byte id, then a 4-byte cookie.
				// For length 10 the string sits at bytes 4-13, the id at 20-35 and the cookie at
				// 36.
				int offset = length + 4;
				offset += 6;
				instrument.TypeLibId = new byte[16];
				System.Array.Copy(recordData, offset, instrument.TypeLibId, 0, 16);
				offset += 16;
				instrument.Cookie = System.BitConverter.ToInt32(recordData, offset);
				break;
			}
			case 14:
			{
				instrument.Kind = SampleKind.Project;
				int length = System.BitConverter.ToInt32(recordData, 0);
				instrument.LibId = context.TextEncoding.GetString(recordData, 4, length);
				// Two length-prefixed strings in a row; the second starts right after the first
				// one's bytes.
				int offset = 4 + length;
				length = System.BitConverter.ToInt32(recordData, offset);
				instrument.SecondaryLibId = context.TextEncoding.GetString(recordData, offset + 4, length);
				break;
			}
			case 15:
				// A count of zero ends the whole method at once, with no channels created.
				// Otherwise the first channel is opened.
				remaining = System.BitConverter.ToUInt16(recordData, 0);
				if (remaining == 0)
				{
					return;
				}
				channel = new ChannelDef(context);
				context.GetChannels().Add(channel);
				break;
			case 19:
				context.GetChannels().Cookie = System.BitConverter.ToInt16(recordData, 0);
				break;
			case 25:
				channel.Name = context.TextEncoding.GetString(recordData);
				break;
			case 71:
				channel.Name = System.Text.Encoding.Unicode.GetString(recordData);
				break;
			case 26:
				channel.StreamName = context.TextEncoding.GetString(recordData);
				break;
			case 50:
				channel.StreamName = System.Text.Encoding.Unicode.GetString(recordData);
				break;
			case 28:
				channel.DocString = context.TextEncoding.GetString(recordData);
				break;
			case 72:
				channel.DocString = System.Text.Encoding.Unicode.GetString(recordData);
				break;
			case 49:
				channel.TextOffset = System.BitConverter.ToInt32(recordData, 0);
				break;
			case 30:
				channel.HelpContext = System.BitConverter.ToInt32(recordData, 0);
				break;
			case 44:
				channel.Cookie = System.BitConverter.ToInt16(recordData, 0);
				break;
			case 33:
				channel.Mode = CodeMode.Standard;
				break;
			case 34:
				channel.Mode = CodeMode.Document;
				break;
			case 37:
				channel.IsReadOnly = true;
				break;
			case 40:
				channel.IsPrivate = true;
				break;
			case 43:
				// Closes the current channel and opens the next one only while the count is still
				// positive. With a count of 2, channel A comes from record 15, the first 43 opens
				// B, and the second 43 opens nothing.
				remaining--;
				if (remaining != 0)
				{
					channel = new ChannelDef(context);
					context.GetChannels().Add(channel);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Only compares each StreamName with the previous channel's. When adjacent channels share a
	/// stream, only the first gets Data, because the stream is removed after it is read.
	/// </summary>
	internal void LoadEmbeddedBlobs()
	{
		string lastName = null;
		for (int i = 0; i < context.GetChannels().Count; i++)
		{
			ChannelDef channel = context.GetChannels()[i];
			string streamName = channel.StreamName;
			if (streamName != lastName)
			{
				System.IO.MemoryStream memoryStream = projectFolder.GetStream(streamName);
				projectFolder.Remove(streamName);
				byte[] array = new byte[memoryStream.Length];
				memoryStream.Read(array, 0, array.Length);
				channel.Data = array;
				lastName = streamName;
			}
		}
	}

	/// <summary>
	/// Reads three phases separated by marker lines. Project key=value lines run until either of
	/// two markers, host extender lines run until the second marker, and name=window lines run to
	/// the end. All are decoded with TextEncoding.
	/// </summary>
	internal void ReadTextSections()
	{
		System.IO.MemoryStream stream = rootFolder.GetStream(StringPool.Lookup(-188243694));
		rootFolder.Remove(StringPool.Lookup(-188243694));
		System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, context.TextEncoding);
		while (streamReader.Peek() != -1)
		{
			string line = streamReader.ReadLine();
			// Blank lines are skipped in every phase.
			if (line == null || line == string.Empty)
			{
				continue;
			}
			if (line == StringPool.Lookup(-188243488) || line == StringPool.Lookup(-188243515))
			{
				break;
			}
			// Splits at the first '=', so the value may itself contain '='.
			int num = line.IndexOf('=');
			string key = line.Substring(0, num).Trim();
			string value = line.Substring(num + 1).Trim();
			if (key == StringPool.Lookup(-187811387))
			{
				// Drops the first and last characters; for example, a 5-character value keeps its
				// middle 3.
				context.ProjectId = value.Substring(1, value.Length - 2);
			}
			else if (key == StringPool.Lookup(-187822690))
			{
				// Splits at the first '/'. The first two characters of the version are dropped
				// before hex parsing, so a version of "__1F" parses "1F" as 31.
				int num2 = value.IndexOf('/');
				string name = value.Substring(0, num2).Trim();
				string version = value.Substring(num2 + 1).Trim();
				ChannelDef channel = context.GetChannels().FindByName(name);
				// Unknown names are ignored. A mode set here replaces the one set by the binary
				// records.
				if (channel != null)
				{
					channel.Mode = CodeMode.Document;
					channel.DocumentVersion = StringConverter.ParseHexInt(version.Substring(2));
				}
			}
			else if (key == StringPool.Lookup(-188243537))
			{
				ChannelDef channel = context.GetChannels().FindByName(value);
				if (channel != null)
				{
					channel.Mode = CodeMode.Standard;
				}
			}
			else if (key == StringPool.Lookup(-187961325))
			{
				ChannelDef channel = context.GetChannels().FindByName(value);
				if (channel != null)
				{
					channel.Mode = CodeMode.Class;
				}
			}
			else if (key == StringPool.Lookup(-188243534))
			{
				ChannelDef channel = context.GetChannels().FindByName(value);
				if (channel != null)
				{
					channel.Mode = CodeMode.Designer;
				}
			}
			else if (key == StringPool.Lookup(-187746853))
			{
				context.GetProjectProperties().Add(key, value);
			}
			else if (key == StringPool.Lookup(-188243582))
			{
				context.ExeName = value;
			}
			else if (key == StringPool.Lookup(-188243903))
			{
				context.CompatibilityVersion = value.Substring(1, value.Length - 2);
			}
			else if (key == StringPool.Lookup(-188243877))
			{
				// Only the low three bits of the first decoded byte are used. They are OR'd in, so
				// bits from several lines and from the existing state add up.
				context.ProtectionState |= (byte)(ManifestWriter2.FromHexString(value.Substring(1, value.Length - 2))[0] & 7);
			}
			else if (key == StringPool.Lookup(-188243923))
			{
				byte[] keyData = ManifestWriter2.FromHexString(value.Substring(1, value.Length - 2));
				// Decoded values of one byte or less are ignored.
				if (keyData.Length > 1)
				{
					context.PasswordKey = new KeyBlob2(keyData, context.TextEncoding);
				}
			}
			else if (key == StringPool.Lookup(-188243497))
			{
				// A first byte of zero hides the project; any other value leaves visibility as it
				// was.
				if (ManifestWriter2.FromHexString(value.Substring(1, value.Length - 2))[0] == 0)
				{
					context.SetVisible(false);
				}
			}
		}
		// Second phase: the table is cleared, then receives every trimmed key/value pair until the
		// second marker.
		MetadataTable table = context.GetHostExtenders();
		table.Clear();
		while (streamReader.Peek() != -1)
		{
			string line2 = streamReader.ReadLine();
			if (line2 == null || line2 == string.Empty)
			{
				continue;
			}
			if (line2 == StringPool.Lookup(-188243515))
			{
				break;
			}
			int num3 = line2.IndexOf('=');
			string entryKey = line2.Substring(0, num3).Trim();
			string entryValue = line2.Substring(num3 + 1).Trim();
			table.Add(entryKey, entryValue);
		}
		// Third phase: fields 0-4 describe the code window and fields 5-9 the designer window.
		// Unlike the earlier phases, the name and value are not trimmed here.
		while (streamReader.Peek() != -1)
		{
			string line3 = streamReader.ReadLine();
			if (line3 != null && !(line3 == string.Empty))
			{
				int num4 = line3.IndexOf('=');
				string name2 = line3.Substring(0, num4);
				string value2 = line3.Substring(num4 + 1);
				ChannelDef channel2 = context.GetChannels().FindByName(name2);
				if (channel2 != null)
				{
					string[] array = value2.Split(',');
					channel2.CodeWindow = ParseWindowSettings(array, 0);
					channel2.DesignerWindow = ParseWindowSettings(array, 5);
				}
			}
		}
	}

	/// <summary>
	/// Needs at least four fields from start, or returns null; the fifth field, the mode, is
	/// optional. With 7 fields, start 0 parses but start 5 needs 9 fields and gives null. An
	/// unrecognized mode becomes Normal, and a missing one leaves Mode at its default.
	/// </summary>
	private EnvelopeSettings ParseWindowSettings(string[] parts, int start)
	{
		if (parts.Length >= 4 + start)
		{
			EnvelopeSettings settings = new EnvelopeSettings();
			settings.Left = StringConverter.ParseInt(parts[start].Trim());
			settings.Top = StringConverter.ParseInt(parts[start + 1].Trim());
			settings.Right = StringConverter.ParseInt(parts[start + 2].Trim());
			settings.Bottom = StringConverter.ParseInt(parts[start + 3].Trim());
			if (parts.Length >= 5 + start)
			{
				string mode = parts[start + 4].Trim();
				if (mode == StringPool.Lookup(-187853383))
				{
					settings.Mode = EnvelopeMode.Maximized;
				}
				else if (mode == StringPool.Lookup(-188025316))
				{
					settings.Mode = EnvelopeMode.Minimized;
				}
				else
				{
					settings.Mode = EnvelopeMode.Normal;
				}
			}
			return settings;
		}
		return null;
	}

	/// <summary>
	/// Runs first in Load, dropping this entry from root before any reads.
	/// </summary>
	internal void RemoveObsoleteEntry()
	{
		rootFolder.Remove(StringPool.Lookup(-188243913));
	}
}
/// <summary>
/// count is the number of used slots, and the backing array may be longer; GetBuffer returns that
/// whole array, including stale slots past count.
/// </summary>
internal sealed class DoubleList
{
	private double[] items;

	/// <summary>
	/// A value below 1, which the one-argument constructor leaves as 0, means grow by the current
	/// count, doubling the array.
	/// </summary>
	private int growBy;

	private int count;

	public DoubleList(int capacity, int increment)
	{
		items = new double[capacity];
		growBy = increment;
	}

	internal DoubleList(int capacity)
	{
		items = new double[capacity];
	}

	public int GetCount()
	{
		return count;
	}

	public void Add(double value)
	{
		if (count == items.Length)
		{
			// For example, length 4 and growBy 0 gives a new length of 8. From an empty
			// zero-length array, the step is forced up to 1.
			int num = ((growBy < 1) ? count : growBy);
			if (num < 1)
			{
				num = 1;
			}
			double[] destinationArray = new double[count + num];
			System.Array.Copy(items, 0, destinationArray, 0, count);
			items = destinationArray;
		}
		items[count++] = value;
	}

	/// <summary>
	/// The growth step is growBy or count, plus times when that step would not exceed times. With
	/// count 4, length 4, growBy 0 and times 3 the new length is 8; with times 10 the step becomes
	/// 14 and the length 18.
	/// </summary>
	public void AddRepeated(double value, int times)
	{
		if (count + times > items.Length)
		{
			int num = ((growBy < 1) ? count : growBy);
			if (num <= times)
			{
				num += times;
			}
			double[] destinationArray = new double[count + num];
			System.Array.Copy(items, 0, destinationArray, 0, count);
			items = destinationArray;
		}
		ArrayHelper.Fill(items, count, count + times, value);
		count += times;
	}

	/// <summary>
	/// Checks the index only against the array length, not against count.
	/// </summary>
	public double this[int index]
	{
		get
		{
			return items[index];
		}
	}

	/// <summary>
	/// end is exclusive. With count 10, RemoveRange(2,5) moves items 5-9 down to 2-6 and sets count
	/// to 7, leaving old values past count.
	/// </summary>
	public void RemoveRange(int start, int end)
	{
		if (count > end)
		{
			System.Array.Copy(items, end, items, start, count - end);
		}
		count -= end - start;
	}

	/// <summary>
	/// index may equal count, which appends. Later items shift right by one.
	/// </summary>
	internal void Insert(int index, double value)
	{
		EnsureCapacity(1);
		if (index < count)
		{
			System.Array.Copy(items, index, items, index + 1, count - index);
		}
		items[index] = value;
		count++;
	}

	internal void InsertRange(int index, double[] values, int offset, int length)
	{
		EnsureCapacity(length);
		if (index < count)
		{
			System.Array.Copy(items, index, items, index + length, count - index);
		}
		System.Array.Copy(values, offset, items, index, length);
		count += length;
	}

	internal void InsertArray(int index, double[] values)
	{
		InsertRange(index, values, 0, values.Length);
	}

	/// <summary>
	/// Grows to twice the needed size, unlike Add's step. For example, count 8, extra 1 and length
	/// 8 give a new length of 18.
	/// </summary>
	internal void EnsureCapacity(int extra)
	{
		int num = count + extra;
		if (num > items.Length)
		{
			double[] destinationArray = new double[num << 1];
			System.Array.Copy(items, 0, destinationArray, 0, count);
			items = destinationArray;
		}
	}

	/// <summary>
	/// Copies only the first count items.
	/// </summary>
	public double[] ToArray()
	{
		double[] array = new double[count];
		System.Array.Copy(items, 0, array, 0, count);
		return array;
	}

	public double[] GetBuffer()
	{
		return items;
	}
}
/// <summary>
/// Sets record type 453. Data is 4 bytes plus two per character of entry.Text, and the whole buffer
/// is filled by BinaryCodec.WriteString from offset 0.
/// </summary>
internal sealed class UnicodeBlock : RecordBase3
{
	internal UnicodeBlock(ChartEntry entry)
	{
		RecordType = 453;
		Data = new byte[4 + entry.Text.Length * 2];
		BinaryCodec.WriteString(Data, 0, entry.Text);
	}
}
/// <summary>
/// Adds an owner identifier to CurveParameters2. Each constructor passes its other arguments to the
/// matching base constructor and keeps owner for GetOwner.
/// </summary>
internal class ScopedNode : CurveParameters2
{
	private readonly ObjectIdentifier owner;

	public ScopedNode(ObjectIdentifier owner, FieldContext field, IPoint point, BigNumber2 first)
		: base(field, point, first)
	{
		this.owner = owner;
	}

	public ScopedNode(ObjectIdentifier owner, FieldContext field, IPoint point, BigNumber2 first, BigNumber2 second)
		: base(field, point, first, second)
	{
		this.owner = owner;
	}

	public ScopedNode(ObjectIdentifier owner, FieldContext field, IPoint point, BigNumber2 first, BigNumber2 second, byte[] seed)
		: base(field, point, first, second, seed)
	{
		this.owner = owner;
	}

	public ObjectIdentifier GetOwner()
	{
		return owner;
	}
}
