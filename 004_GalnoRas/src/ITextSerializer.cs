/*
 * Serializes with format options, either returning a string or writing to a TextWriter.
 */
using System.IO;

internal interface ITextSerializer
{
    string Serialize(FormatOptions options);

    void Serialize(FormatOptions options, TextWriter writer);
}
