/*
 * Renders a value as CSS under IStringAttributes, either returned as a string or written to a
 * TextWriter.
 */
using System.IO;

internal interface ICssValue
{
	string ToCssString(IStringAttributes format);

	void WriteCss(IStringAttributes format, TextWriter writer);
}
