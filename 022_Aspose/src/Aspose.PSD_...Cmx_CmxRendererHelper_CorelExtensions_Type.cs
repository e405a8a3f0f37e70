/*
 * Turns the rest of the reader's current line, from its position onward, into an ASCII TextElement
 * and moves the position to the line's last byte.
 */
using System.Text;

internal static class AsciiStringReader2
{
    public static TextElement ReadAsciiString(StreamLineReader reader)
    {
        string text = Encoding.ASCII.GetString(reader.GetCurrentLine(), reader.GetLinePosition(), reader.GetCurrentLine().Length - reader.GetLinePosition());
        reader.SetLinePosition(reader.GetCurrentLine().Length - 1);
        return new TextElement(text);
    }
}
