/*
 * Equatable value that renders as full or short text, optionally quoted, or writes itself to a
 * TextWriter.
 */
using System;
using System.IO;
using Newtonsoft.Json;

internal interface IPrintable : IEquatable<IPrintable>
{
	string ToText();

	string ToShortText();

	string ToText(QuoteType2 quoteType);

	void WriteTo(QuoteType2 quoteType, TextWriter writer);
}
