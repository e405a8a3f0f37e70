/*
 * Reads and writes a hyperlink record: a kind byte, a fixed 16-byte identifier and a link holding
 * address, sub-address and target. Writing builds these from a Field, so reference fields carry
 * only their bookmark name. The static predicates decide which field types take part.
 */
using System.IO;
using ZenbeMex.Fields;

internal sealed class HyperlinkFieldData
{
	internal mp kind;
	private ila link;

	private HyperlinkFieldData()
	{
	}

	private static readonly byte[] HyperlinkClassId = new byte[] { 208, 201, 234, 121, 249, 186, 206, 17, 140, 130, 0, 170, 0, 75, 169, 11 };

	internal static HyperlinkFieldData Read(BinaryReader reader)
	{
		HyperlinkFieldData data = new HyperlinkFieldData { kind = (mp)reader.ReadByte() };
		// The 16 identifier bytes are skipped without being compared to HyperlinkClassId.
		reader.ReadBytes(16);
		data.link = ila.caey(reader);
		return data;
	}

	internal static bool IsHyperlinkCapable(FieldType fieldType)
	{
		switch (fieldType)
		{
			case FieldType.FieldRef:
			case FieldType.FieldPageRef:
			case FieldType.FieldNoteRef:
			case FieldType.FieldHyperlink:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Unlike IsHyperlinkCapable, this also honours each reference field's InsertHyperlink flag. A
	/// FieldHyperlink always qualifies and null never does.
	/// </summary>
	internal static bool ShouldInsertHyperlink(Field field)
	{
		if (field == null)
		{
			return false;
		}

		switch (field.Type)
		{
			case FieldType.FieldRef:
				return ((FieldRef)field).InsertHyperlink;
			case FieldType.FieldPageRef:
				return ((FieldPageRef)field).InsertHyperlink;
			case FieldType.FieldNoteRef:
				return ((FieldNoteRef)field).InsertHyperlink;
			case FieldType.FieldHyperlink:
				return true;
			default:
				return false;
		}
	}

	internal static void Write(BinaryWriter writer, Field field)
	{
		string address = null;
		string subAddress = null;
		string target = null;

		// field must not be null. Reference fields leave address and target null, and unlisted
		// types write all three as empty strings.
		switch (field.Type)
		{
			case FieldType.FieldRef:
				subAddress = ((FieldRef)field).BookmarkName;
				break;
			case FieldType.FieldPageRef:
				subAddress = ((FieldPageRef)field).BookmarkName;
				break;
			case FieldType.FieldNoteRef:
				subAddress = ((FieldNoteRef)field).BookmarkName;
				break;
			case FieldType.FieldHyperlink:
				FieldHyperlink hyperlink = (FieldHyperlink)field;
				address = hyperlink.Address;
				subAddress = hyperlink.SubAddress;
				target = hyperlink.Target;
				break;
			default:
				address = string.Empty;
				subAddress = string.Empty;
				target = string.Empty;
				break;
		}

		// The layout mirrors Read: one byte (always 8 here, whatever kind a read record had), the
		// identifier, then the link.
		writer.Write((byte)8);
		writer.Write(HyperlinkClassId);
		ila linkData = new ila(address, subAddress, target);
		linkData.caey(writer);
	}

	internal string GetAddress()
	{
		// The result is null when no link was read.
		if (link == null)
		{
			return null;
		}
		return link.caey();
	}

	internal string GetSubAddress()
	{
		if (link == null)
		{
			return null;
		}
		return link.caez();
	}

	internal string GetTarget()
	{
		if (link == null)
		{
			return null;
		}
		return link.cafa();
	}
}
