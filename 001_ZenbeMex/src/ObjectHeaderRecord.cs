/*
 * Holds a record with three flags, a kind, an order, an alignment, four strings and a list of
 * items. The constructor reads it from a position given by the page context and then puts the
 * stream back where it was. Write emits the same field order at the writer's current position and
 * returns the bytes written. The read and write sequences must stay in step, field by field, for a
 * record to round-trip.
 */
using System;

internal sealed class ObjectHeaderRecord
{
	private readonly bool isEnabled;

	private readonly bool isHidden;

	private readonly bool isLocked;

	private readonly utb kind;

	private readonly int order;

	private readonly rbx alignment;

	private string nameText;

	private string aliasText;

	private string commentText;

	private string valueText;

	private readonly cew items = new cew();

	internal ObjectHeaderRecord(DocumentContext6 docFilePage, global::System.IO.BinaryReader stream, int table)
	{
		// A zero aszu means there is no record: all fields keep their defaults and the stream is
		// not moved.
		if (docFilePage.emwn.aaru.aszu == 0)
		{
			return;
		}
		long position = stream.BaseStream.Position;
		stream.BaseStream.Position = docFilePage.emwn.aaru.aszt;
		isEnabled = stream.ReadInt16() != 0;
		isHidden = stream.ReadInt16() != 0;
		isLocked = stream.ReadInt16() != 0;
		// This 16-bit slot is read and discarded here, and Write puts 0 in its place.
		stream.ReadInt16();
		kind = (utb)stream.ReadInt16();
		order = stream.ReadInt16();
		alignment = (rbx)stream.ReadInt16();
		// The item count is read before the four strings but used only after them.
		int num = stream.ReadInt16();
		nameText = NameReader.cqfo(stream, table);
		aliasText = NameReader.cqfo(stream, table);
		commentText = NameReader.cqfo(stream, table);
		valueText = NameReader.cqfo(stream, table);
		for (int i = 0; i < num; i++)
		{
			items.apft(new vgr(stream, table));
		}
		// Restoring the position lets the caller keep reading from where it was, since this record
		// sits elsewhere in the stream.
		stream.BaseStream.Position = position;
	}

	internal int Write(global::System.IO.BinaryWriter stream, int table)
	{
		long position = stream.BaseStream.Position;
		stream.Write((short)(isEnabled ? 1 : 0));
		stream.Write((short)(isHidden ? 1 : 0));
		stream.Write((short)(isLocked ? 1 : 0));
		stream.Write((short)0);
		stream.Write((short)kind);
		stream.Write((short)order);
		stream.Write((short)alignment);
		// The count comes from the live items list, so it matches the loop below, including items
		// added after reading.
		stream.Write((short)this.GetItems().apft());
		StringEncoder.bamx(stream, nameText, table, true);
		StringEncoder.bamx(stream, aliasText, table, true);
		StringEncoder.bamx(stream, commentText, table, true);
		StringEncoder.bamx(stream, valueText, table, true);
		for (int i = 0; i < this.GetItems().apft(); i++)
		{
			this.GetItems()[i].engq(stream, table);
		}
		// Returns the byte count written: 16 for the eight shorts, plus whatever the strings and
		// items take.
		return (int)(stream.BaseStream.Position - position);
	}

	internal bool IsEnabled()
	{
		return isEnabled;
	}

	internal bool IsHidden()
	{
		return isHidden;
	}

	internal bool IsLocked()
	{
		return isLocked;
	}

	internal string GetNameText()
	{
		return nameText;
	}

	internal void SetNameText(string value)
	{
		nameText = ValidateLength(value);
	}

	internal string GetAliasText()
	{
		return aliasText;
	}

	internal void SetAliasText(string value)
	{
		aliasText = ValidateLength(value);
	}

	internal string GetCommentText()
	{
		return commentText;
	}

	internal void SetCommentText(string value)
	{
		commentText = ValidateLength(value);
	}

	internal string GetValueText()
	{
		return valueText;
	}

	internal void SetValueText(string value)
	{
		valueText = ValidateLength(value);
	}

	internal utb GetKind()
	{
		return kind;
	}

	internal rbx GetAlignment()
	{
		return alignment;
	}

	internal int GetOrder()
	{
		return order;
	}

	internal cew GetItems()
	{
		return items;
	}

	/// <summary>
	/// A null value throws NullReferenceException on Length; 256 or more chars throw
	/// InvalidOperationException, and the field is left unchanged.
	/// </summary>
	private static string ValidateLength(string value)
	{
		if (value.Length > 255)
		{
			throw new InvalidOperationException(StringTable.cgza(1247575277));
		}
		return value;
	}
}
