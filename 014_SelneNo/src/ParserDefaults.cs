/*
 * Shared parsing constants: marker and separator strings decoded once at type initialization, name
 * length limits of 11 to 26, and a reference date parsed with a fixed culture, so the result does
 * not depend on the machine's culture settings.
 */
using System;
using System.Globalization;

[TagAttribute]
internal sealed class ParserDefaults
{
	public static readonly string BeginMarker = StringDecoder.DecodeString(312607342);
	public static readonly string EndMarker = StringDecoder.DecodeString(312607342);
	public static readonly string SeparatorText = StringDecoder.DecodeString(312607308);
	public static readonly int MaxNameLength = 26;
	public static readonly int MinNameLength = 11;
	public static readonly DateTime ReferenceDate = DateTime.Parse(StringDecoder.DecodeString(312610195), CultureInfo.CreateSpecificCulture(StringDecoder.DecodeString(312674232)));
}
