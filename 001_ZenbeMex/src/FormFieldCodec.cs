/*
 * Reads and writes a form field's binary record. The record holds a 16-bit flags word packing the
 * control type and its options, two 16-bit lengths, length-prefixed strings, a type-specific word
 * and, for drop-downs, an item list. ReadFormField and WriteFormField wrap the record in a
 * ShapeGeometry header whose cges holds the total size. ParseFormField and SerializeFormField
 * handle the bare record. ReadData accepts two string layouts, chosen by a leading 0xFFFFFFFF
 * marker, while WriteData always writes the marker layout.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex.Fields;
internal sealed class FormFieldCodec
{
	internal static TextFormFieldData ReadFormField(BinaryReader reader, ModuleContext context)
	{
		TextFormFieldData data = new TextFormFieldData();
		long start = reader.BaseStream.Position;
		ShapeGeometry header = new ShapeGeometry(reader);
		// When cges equals cget there is no record, and the stream is left just after the header.
		if (header.cges == header.cget)
		{
			return null;
		}
		if ((int)context < 192)
		{
			// For context values below 192, reading of the record starts two bytes before the end
			// of the header.
			reader.BaseStream.Position -= 2;
		}
		ReadData(reader, context, data);
		// The stream is moved to start plus cges whatever ReadData consumed, so trailing bytes are
		// skipped and a short read does not shift the next record.
		reader.BaseStream.Position = start + header.cges;
		return data;
	}
	internal static void WriteFormField(FormField field, BinaryWriter writer)
	{
		long start = writer.BaseStream.Position;
		ShapeGeometry header = new ShapeGeometry();
		// A placeholder header is written first. Once the payload size is known, cges is set to
		// the total length including the header, the header is rewritten in place and the writer
		// returns to the end.
		header.cgfw(writer);
		WriteData(field.ffup(), field.ffuk(), writer);
		long end = writer.BaseStream.Position;
		header.cges = (int)(end - start);
		writer.BaseStream.Seek(start, SeekOrigin.Begin);
		header.cgfw(writer);
		writer.BaseStream.Seek(end, SeekOrigin.Begin);
	}
	internal static TextFormFieldData ParseFormField(byte[] bytes)
	{
		TextFormFieldData data = new TextFormFieldData();
		ReadData(new BinaryReader(new MemoryStream(bytes), Encoding.Unicode), (ModuleContext)193, data);
		return data;
	}
	internal static MemoryStream SerializeFormField(FormField field)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
		WriteData(field.ffup(), field.ffuk(), writer);
		// The stream is returned positioned at its end, so a caller must rewind it before reading.
		return stream;
	}
	/// <summary>
	/// The result fills the 5-bit value field in the flags word, where 25 means "not set". For
	/// example, a checkbox with Locked never set writes 25, and ReadData then leaves Locked unset.
	/// </summary>
	internal static int GetValueCode(TextFormFieldData data, FormControlType type)
	{
		switch (type)
		{
		case FormControlType.TextInput:
			return 0;
		case FormControlType.CheckBox:
			if (data.IsLockedSet())
			{
				return data.Locked() ? 1 : 0;
			}
			return 25;
		case FormControlType.DropDown:
			if (data.IsSpacingSet())
			{
				return data.Spacing();
			}
			return 25;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247280952));
		}
	}
	private static void ReadData(BinaryReader reader, ModuleContext context, TextFormFieldData data)
	{
		// The marker selects the layout read with isUnicode true. Without it, the four bytes are
		// put back and read as flags.
		bool isUnicode = reader.ReadUInt32() == uint.MaxValue;
		if (!isUnicode)
		{
			reader.BaseStream.Seek(-4, SeekOrigin.Current);
		}
		int flags = reader.ReadUInt16();
		// The low two bits hold the type. A type value beyond DropDown returns at once, leaving
		// data at its defaults and the rest of the record unread.
		FormControlType type = (FormControlType)(flags & 3);
		if (type > FormControlType.DropDown)
		{
			return;
		}
		// Bits 2 to 6 give a value from 0 to 31. For example, flags 101 gives type code 1 and
		// value (100 >> 2) = 25, which means not set.
		int value = (flags & 124) >> 2;
		switch (type)
		{
		case FormControlType.CheckBox:
			if (value != 25)
			{
				data.SetLocked(value != 0);
			}
			break;
		case FormControlType.DropDown:
			if (value != 25)
			{
				data.SetSpacing(value);
			}
			break;
		}
		data.SetEntryMacroEnabled((flags & 128) != 0);
		data.SetExitMacroEnabled((flags & 256) != 0);
		// These two bits are inverted: a set bit means disabled.
		data.SetEnabled((flags & 512) == 0);
		data.SetFillInEnabled((flags & 1024) == 0);
		data.SetType((TextFormFieldType)((flags & 14336) >> 11));
		data.SetCalcOnExit((flags & 16384) != 0);
		bool hasItems = (flags & 32768) != 0;
		data.SetMaxLength(reader.ReadUInt16());
		data.SetMaxWidth(reader.ReadUInt16());
		// The non-marker layout carries one extra 16-bit word here, which is skipped.
		if (!isUnicode)
		{
			reader.ReadUInt16();
		}
		data.SetBookmarkName(NameReader.cqfl(reader, isUnicode, true));
		switch (type)
		{
		case FormControlType.TextInput:
		{
			string text = NameReader.cqfl(reader, isUnicode, true);
			// For text input WriteData always writes value 0, so status text written by this class
			// is always kept when read back.
			if (value != 25)
			{
				data.SetStatusText(text);
			}
			break;
		}
		case FormControlType.CheckBox:
			data.SetReadonly(reader.ReadUInt16() != 0);
			break;
		case FormControlType.DropDown:
			data.SetWidth(reader.ReadUInt16());
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247580266));
		}
		data.SetFormatString(NameReader.cqfl(reader, isUnicode, true));
		data.SetExitMacro(NameReader.cqfl(reader, isUnicode, true));
		data.SetHelpText(NameReader.cqfl(reader, isUnicode, true));
		data.SetDefaultText(NameReader.cqfl(reader, isUnicode, true));
		data.SetEntryMacro(NameReader.cqfl(reader, isUnicode, true));
		// The list is read only for a drop-down with bit 32768 set. The marker layout has a 32-bit
		// count. The other layout has a 16-bit count, three words and count*2 bytes that are
		// skipped. A count above 25 reads no items.
		if (type == FormControlType.DropDown && hasItems)
		{
			reader.ReadInt16();
			int count;
			if (!isUnicode)
			{
				count = reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadBytes(count * 2);
			}
			else
			{
				count = reader.ReadInt32();
			}
			if (count <= 25)
			{
				for (int i = 0; i < count; i++)
				{
					data.DropDownItems().Add(NameReader.cqfl(reader, isUnicode, false));
				}
			}
		}
	}
	private static void WriteData(TextFormFieldData data, FormControlType type, BinaryWriter writer)
	{
		writer.Write(uint.MaxValue);
		int flags = 0;
		flags |= (int)type;
		flags |= GetValueCode(data, type) << 2;
		flags |= data.EntryMacroEnabled() ? 128 : 0;
		flags |= data.ExitMacroEnabled() ? 256 : 0;
		flags |= !data.Enabled() ? 512 : 0;
		if (type == FormControlType.CheckBox)
		{
			// The fill-in bit is written only for checkboxes, although ReadData reads it for every
			// type.
			flags |= !data.FillInEnabled() ? 1024 : 0;
		}
		if (type == FormControlType.TextInput)
		{
			flags |= (int)data.Type() << 11;
		}
		flags |= data.CalcOnExit() ? 16384 : 0;
		// A drop-down always sets the items bit and writes the 65535 word and the count, even when
		// the list is empty.
		flags |= type == FormControlType.DropDown ? 32768 : 0;
		writer.Write((ushort)flags);
		writer.Write((ushort)data.MaxLength());
		writer.Write((ushort)data.MaxWidth());
		StringEncoder.bamx(data.BookmarkName(), 20, writer, true, true);
		switch (type)
		{
		case FormControlType.TextInput:
			switch (data.Type())
			{
			case TextFormFieldType.Regular:
			case TextFormFieldType.Number:
			case TextFormFieldType.Date:
			case TextFormFieldType.Calculated:
				StringEncoder.bamx(data.StatusText(), 255, writer, true, true);
				break;
			case TextFormFieldType.CurrentDate:
			case TextFormFieldType.CurrentTime:
				// Current date and current time fields store an empty status text.
				StringEncoder.bamx(string.Empty, 255, writer, true, true);
				break;
			default:
				throw new InvalidOperationException(StringTable.cgza(1247580239));
			}
			break;
		case FormControlType.CheckBox:
			writer.Write((ushort)(data.Readonly() ? 1 : 0));
			break;
		case FormControlType.DropDown:
			writer.Write((ushort)data.Width());
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247280952));
		}
		StringEncoder.bamx(data.FormatString(), 64, writer, true, true);
		StringEncoder.bamx(data.ExitMacro(), 255, writer, true, true);
		StringEncoder.bamx(data.HelpText(), 138, writer, true, true);
		StringEncoder.bamx(data.DefaultText(), 32, writer, true, true);
		StringEncoder.bamx(data.EntryMacro(), 32, writer, true, true);
		if (type == FormControlType.DropDown)
		{
			writer.Write((ushort)65535);
			writer.Write((uint)data.DropDownItems().Count);
			for (int i = 0; i < data.DropDownItems().Count; i++)
			{
				StringEncoder.bamx(data.DropDownItems()[i], int.MaxValue, writer, true, false);
			}
		}
	}
}
