/*
 * Supplies text as a TextReader: either a StringReader over a given string or a caller's reader
 * taken as it is. A null argument throws ArgumentNullException, and GetReader returns that same
 * reader on every call without rewinding it.
 */
using System;
using System.IO;

internal sealed class TextSource2
{
    private readonly TextReader reader;

    internal TextSource2(string text)
    {
        if (text == null)
            throw new ArgumentNullException(StringPool.Lookup(-187773869));
        this.reader = new StringReader(text);
    }

    internal TextSource2(TextReader textReader)
    {
        if (textReader == null)
            throw new ArgumentNullException(StringPool.Lookup(-187773916));
        this.reader = textReader;
    }

    internal TextReader GetReader()
    {
        return this.reader;
    }
}
