/*
 * Exposes one shared UTF-8 encoding instance.
 */
using System.Text;

internal sealed class TextEncodings2 : ByteOrderedReader
{
    internal static readonly Encoding Utf8 = Encoding.UTF8;
}
