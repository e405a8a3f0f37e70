/*
 * Base for delimited record readers. It stores a strictness flag and a delimiter character, and
 * declares an auto-layout struct that pairs a char array with its used length.
 */
using System.Runtime.InteropServices;
internal abstract class DelimitedRecordBase : DayNameTranslator
{
    private readonly bool strict;
    private readonly char delimiter;
    internal DelimitedRecordBase(bool strict, char delimiter)
    {
        this.strict = strict;
        this.delimiter = delimiter;
    }
    [StructLayout(LayoutKind.Auto)]
    private struct RecordBuffer
    {
        public char[] chars;
        public int length;
    }
}
