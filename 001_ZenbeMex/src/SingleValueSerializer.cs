/*
 * Reads and writes Single values, choosing among ValueReader and JsonWriter2 calls by the bit
 * flags in SchemaContext. The constructor calls bxtc(true), and CreateSchema asks the base for
 * schema kind 8.
 */
using System;

internal sealed class SingleValueSerializer : ValueSerializer<Single>
{
	public SingleValueSerializer()
	{
		this.bxtc(true);
	}

	public override Single ReadValue(ref ValueReader reader, Type type, SerializationContext context)
	{
		return reader.ancd();
	}

	public override void WriteValue(JsonWriter2 writer, Single value, SerializationContext context)
	{
		writer.dmuq(value);
	}

	internal override Single ReadRawValue(ref ValueReader reader, Type type, SerializationContext context)
	{
		return reader.ance();
	}

	internal override void WriteRawValue(JsonWriter2 writer, Single value, SerializationContext context, Boolean isRaw)
	{
		writer.dmuk(value);
	}

	internal override Single ReadFlaggedValue(ref ValueReader reader, SchemaContext flags, SerializationContext context)
	{
		// Flags matter only when the current value is a String, and bit 1 is checked before bit 4,
		// so flags 5 read through ance. Any other kind, or a string with neither bit set, reads
		// through ancd.
		if (reader.amzv() == ValueKind.String)
		{
			if ((1 & (Int32)flags) != 0)
			{
				return reader.ance();
			}
			if ((4 & (Int32)flags) != 0)
			{
				return reader.ancf();
			}
		}
		return reader.ancd();
	}

	internal override void WriteFlaggedValue(JsonWriter2 writer, Single value, SchemaContext flags)
	{
		// Bit 2 takes precedence over bit 4. With neither bit set, the plain dmuq write is used,
		// as in WriteValue.
		if ((2 & (Int32)flags) != 0)
		{
			writer.dmuu(value);
		}
		else if ((4 & (Int32)flags) != 0)
		{
			writer.dmuv(value);
		}
		else
		{
			writer.dmuq(value);
		}
	}

	internal override JsonSchema CreateSchema(SchemaContext flags)
	{
		return ValueSerializer<Single>.czqe((SchemaKind)8, flags, true);
	}
}
