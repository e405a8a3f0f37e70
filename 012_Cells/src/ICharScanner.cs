/*
 * Scans a char array from a start index for numbers, names, strings, references and whitespace,
 * returning an int. Overloads add a strictness flag or collect text into a StringBuilder, and
 * ReadToken yields a JobState, optionally bounded by an end index.
 */
using System.Text;

internal interface ICharScanner
{
    int ScanNumber(char[] text, int index);
    int ScanName(char[] text, int index);
    int ScanNumber(char[] text, int index, bool strict);
    int ScanName(char[] text, int index, bool strict);
    int ScanString(char[] text, int index);
    int ScanReference(char[] text, int index);
    JobState ReadToken(char[] text, int index);
    JobState ReadToken(char[] text, int index, int end);
    int ScanNumber(char[] text, int index, StringBuilder builder);
    int ScanName(char[] text, int index, StringBuilder builder);
    int SkipWhitespace(char[] text, int index);
}
