/*
 * Serializes a single boolean flag as a Whip attribute. Read takes the flag from the first
 * character of a boolean token's tag and marks the attribute materialized. Write emits the opcode
 * followed by the flag as a boolean record.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class MaterializationMarkerAttribute : DwfWhipAttribute
{
	private bool isFlagSet;

	public bool IsFlagSet()
	{
		return isFlagSet;
	}

	private void SetFlag(bool value)
	{
		isFlagSet = value;
	}

	internal override void Read(WhipReader reader, IWhipDataReader dataReader)
	{
		base.Read(reader, dataReader);
		// Only boolean tokens are accepted; any other kind fails before the tag is looked at.
		if (reader.GetTokenKind() != ObjectKind.Boolean)
		{
			throw new Exception(ResourceStrings2.GetString(-923369019));
		}
		// Only the first tag character counts: 'F' gives true, 'f' gives false, and any other
		// character throws.
		switch (reader.GetTag()[0])
		{
		default:
			throw new Exception(ResourceStrings2.GetString(-923369019));
		case 'F':
			SetFlag(true);
			break;
		case 'f':
			SetFlag(false);
			break;
		}
		IsMaterialized = true;
	}

	internal override void Write(IWhipDataReader stream, Matrix43 transform)
	{
		// The base data is written first, then the opcode, then the flag value, in that order.
		base.Write(stream, transform);
		stream.GetHeader().WriteOpcode(this);
		stream.GetHeader().WriteTokenized(new BooleanRecord(isFlagSet));
	}
}
