/*
 * Writes a run of text in a given font. It skips hidden fonts and text that StringHelper.IsValid
 * rejects. Otherwise it opens an element, writes the font attributes through TagWriter.epcs,
 * converts the text through mDocument.fclc().afli(...).adbw, writes it and closes the element.
 */
using ZenbeMex;

internal sealed class FontTextWriter
{
    private readonly Document mDocument;
    private readonly ElementWriter3 mWriter;
    private readonly ImageSaver mImageSaver;

    internal FontTextWriter(Document document, ElementWriter3 writer, ImageSaver imageSaver)
    {
        this.mDocument = document;
        this.mWriter = writer;
        this.mImageSaver = imageSaver;
    }

    internal void WriteText(Font font, string text)
    {
        // The slot defaults to ScriptKind.Ascii.
        WriteTextWithCharset(font, text, ScriptKind.Ascii);
    }

    internal void WriteTextWithCharset(Font font, string text, ScriptKind slot)
    {
        // A rejected run produces no element at all, not an empty one.
        if (!CanWrite(font, text))
            return;

        mWriter.efsg(StringTable2.Lookup(-2076980162));

        TagWriter.epcs(mWriter, font, slot, mImageSaver, false);

        // The conversion is always keyed by the font's Ascii-slot value, whatever slot was passed
        // in. The slot affects only the attributes written by epcs.
        text = mDocument.fclc().afli(font.ffpu(ScriptKind.Ascii), font.ffpw()).adbw(text);
        mWriter.efsl(text);

        mWriter.efsg();
    }

    private static bool CanWrite(Font font, string text)
    {
        return StringHelper.IsValid(text) && !font.Hidden;
    }
}
