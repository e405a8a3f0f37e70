/*
 * Static helpers that build text from a name, an optional qualifier and a value, and return an
 * empty string for values that DataHelper.buvm rejects. The two-argument overload and
 * FormatDateValue both delegate to BuildQuotedValue with an empty qualifier. SerializeHeader
 * writes two fixed pairs through IndexWriter.bfeq, in order.
 */
using System;
using ns0.jr.jdt;
using ns101.jr.jdt;
using ns101.jx.ns56.ns98;
using ns205.jx.dsf;
using ns23.jx.ns26;
using ns23.jx.ns29;
using ns37.jx;

namespace ns202.jx.ns45.ns13.ns166.ns167.ns168.ns198.ns54.ns115.ns210;

internal sealed class QuotedValueWriter : EncodedStreamWriter
{
	internal static string BuildQuotedValue(string name, string qualifier, string value)
	{
		// Joins ten pieces, with the name placed before and after the value. The qualifier appears
		// after a colon only when it is non-empty. An extra piece goes before the value if the
		// value starts with the first piece, and after it if the value ends with the fourth piece.
		if (DataHelper.buvm(value))
		{
			return string.Concat(new string[10]
			{
				StringDecoder.DecodeString(312691311),
				name,
				(qualifier.Length == 0) ? string.Empty : (":" + qualifier),
				StringDecoder.DecodeString(312691303),
				value.StartsWith(StringDecoder.DecodeString(312691311)) ? StringDecoder.DecodeString(312691327) : string.Empty,
				value,
				value.EndsWith(StringDecoder.DecodeString(312691303)) ? StringDecoder.DecodeString(312691327) : string.Empty,
				StringDecoder.DecodeString(312694594),
				name,
				StringDecoder.DecodeString(312804042)
			});
		}
		return string.Empty;
	}

	internal static string BuildQuotedValue(string name, string value)
	{
		return BuildQuotedValue(name, string.Empty, value);
	}

	internal static string FormatDateValue(string name, DateTime value)
	{
		// DateTime.MinValue counts as no value and produces an empty string.
		if (value != DateTime.MinValue)
		{
			return BuildQuotedValue(name, string.Empty, value.ToString(StringDecoder.DecodeString(312696196)) + StringDecoder.DecodeString(312641353));
		}
		return string.Empty;
	}

	private static string Escape(string value)
	{
		if (!DataHelper.buvm(value))
		{
			return value;
		}
		// The three replacements run in this order, so each one works on the output of the one
		// before.
		return value.Replace(StringDecoder.DecodeString(312690875), StringDecoder.DecodeString(312804035)).Replace(StringDecoder.DecodeString(312691311), StringDecoder.DecodeString(312804055)).Replace(StringDecoder.DecodeString(312691303), StringDecoder.DecodeString(312804074));
	}

	private static string GetUnitsName(ModeKind mode)
	{
		// Only the two listed modes map to a name; any other value throws
		// ArgumentOutOfRangeException.
		return mode switch
		{
			ModeKind.UserSpaceOnUse => StringDecoder.DecodeString(312676896), 
			ModeKind.ObjectBoundingBox => StringDecoder.DecodeString(312641505), 
			_ => throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312804513)), 
		};
	}

	internal override void SerializeHeader(IndexWriter writer)
	{
		writer.bfeq(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312834460));
		writer.bfeq(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312804532));
	}
}
