/*
 * Converts a byte-array metadata value into a string value. An 8-byte leading marker picks the
 * text encoding from a fixed table, and the rest of the bytes are decoded with that encoding.
 * Input that is not a byte array yields null. Short or unrecognised input falls back to
 * Encoding.Unicode (UTF-16 little-endian).
 */
using GalnoRas.Metadata.Common;
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime;
using System.Text;

internal sealed class ByteArrayStringInterpreter : ValueInterpreter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Dictionary<string, Encoding> encodings;

	public override MetadataPropertyType InterpretedValueType
	{
		get
		{
			return MetadataPropertyType.String;
		}
	}

	public ByteArrayStringInterpreter()
	{
		this.encodings = new System.Collections.Generic.Dictionary<string, Encoding>()
		{
			{ "ASCII\0\0\0", Encoding.ASCII },
			{ "FENDEVIA\0\0\0\0\0", Encoding.GetEncoding("EUC-JP") },
			{ "UNICODE\0", Encoding.Unicode }
		};
	}

	internal override PropertyValue ConvertToInterpretedValue(PropertyValue propertyValue)
	{
		if (propertyValue.Type != MetadataPropertyType.ByteArray)
		{
			return null;
		}
		byte[] rawValue = (byte[])propertyValue.RawValue;
		// Fewer than 8 bytes cannot hold a marker, so the whole array is decoded as UTF-16; 4
		// bytes give two characters.
		if (rawValue.Length < 8)
		{
			return new PropertyValue(this.encodings["UNICODE\0"].GetString(rawValue));
		}
		string prefix = Encoding.ASCII.GetString(rawValue, 0, 8);
		Encoding encoding = (this.encodings.ContainsKey(prefix) ? this.encodings[prefix] : this.encodings["UNICODE\0"]);
		return new PropertyValue(encoding.GetString(rawValue, 8, rawValue.Length - 8));
	}
}
