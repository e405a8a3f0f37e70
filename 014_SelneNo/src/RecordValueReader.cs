/*
 * Turns a record into a value according to its kind. Kind 12 gives the standard default value, and
 * kinds 24 and 36 wrap the record's string. Kind 35 looks up the lowercased string and throws when
 * nothing matches. Any other kind throws an error built from that kind.
 */
using System;

internal abstract class RecordValueReader : NamedValueReader
{
	public override ValueBase CreateExpression(Context2 fontDataRecord, ParseContext displayName)
	{
		switch (fontDataRecord.GetKind())
		{
		case 12:
			return ValueCatalog.StandardProperties.DefaultValue;
		case 24:
		case 36:
			return new NamedValueType(fontDataRecord.GetStringValue());
		case 35:
		{
			ValueBase val = this.GetLookup().Find(fontDataRecord.GetStringValue().ToLowerInvariant());
			if (val == null)
			{
				throw this.CreateFontByName(fontDataRecord.GetStringValue());
			}
			return val;
		}
		default:
			throw ErrorFactory.CreateShortError(fontDataRecord.GetKind());
		}
	}
}
