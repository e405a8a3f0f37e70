/*
 * Converts double values between a reader, a writer and the serializer's value model. Plain reads
 * and writes use numeric tokens, the raw variants read the number from a string and write it as a
 * property name, and the flagged variants pick string, named-literal or numeric form from the
 * SchemaContext bits passed in.
 */
using System;

internal sealed class DoubleSerializer : SerializerBase<double>
{
	public DoubleSerializer()
	{
		SetHandlesNull(true);
	}

	public override double ReadValue4(ref Reader2 reader, Type type, SerializationContext context)
	{
		return reader.GetDouble();
	}

	public override void WriteValue(ValueWriter writer, double value, SerializationContext context)
	{
		writer.WriteNumberValue(value);
	}

	internal override double ReadRawValue(ref Reader2 reader, Type type, SerializationContext context)
	{
		return reader.GetDoubleFromString();
	}

	internal override void WriteRawValue(ValueWriter writer, double value, SerializationContext context, bool isKey)
	{
		writer.WritePropertyName(value);
	}

	internal override double ReadFlaggedValue(ref Reader2 reader, SchemaContext handling, SerializationContext context)
	{
		// A string token is parsed as a numeric string when AllowReadingFromString is set, even if
		// named literals are also allowed. A non-string token, or a string token with neither flag
		// set, falls through to GetDouble.
		if (reader.GetTokenType() == ValueKind2.String)
		{
			if ((SchemaContext.AllowReadingFromString & handling) != 0)
			{
				return reader.GetDoubleFromString();
			}
			if ((SchemaContext.AllowNamedFloatingPointLiterals & handling) != 0)
			{
				return reader.GetDoubleFromNamedLiteral();
			}
		}
		return reader.GetDouble();
	}

	internal override void WriteFlaggedValue(ValueWriter writer, double value, SchemaContext handling)
	{
		// WriteAsString is checked first, so when both flags are set the value is written as a
		// numeric string rather than as a named literal.
		if ((handling & SchemaContext.WriteAsString) != 0)
		{
			writer.WriteNumberAsString(value);
		}
		else if ((handling & SchemaContext.AllowNamedFloatingPointLiterals) != 0)
		{
			writer.WriteNamedLiteral(value);
		}
		else
		{
			writer.WriteNumberValue(value);
		}
	}

	internal override ConfigNode CreateFormat(SchemaContext context)
	{
		return SerializerBase<double>.BuildNode(SchemaType.Number, context, true);
	}
}
