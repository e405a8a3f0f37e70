/*
 * Recognizes two binary layouts by their first four bytes and loads their plain text into a
 * Document through a DocumentBuilder. Detection peeks at the header and moves the position back,
 * so a stream can be tested and then loaded from the same point. Each loader reads offsets from a
 * fixed header, checks that the text lies inside the stream, seeks to it and writes its bytes, one
 * char per byte. The first layout may also carry header text and sets a fixed group of
 * compatibility options.
 */
using ZenbeMex;
using ZenbeMex.Settings;
using System.IO;
using System.Text;
internal static class FormatLoader
{
    internal static readonly byte[] PrimarySignature = new byte[]
    {
        0xDB,
        0xA5,
        0x2D,
        0x00
    };
    internal static readonly byte[] SecondarySignature = new byte[]
    {
        0xFE,
        0x37,
        0x00,
        0x23
    };
    internal static bool IsSupported(Stream stream)
    {
        return HasSignature(stream, PrimarySignature) || HasSignature(stream, SecondarySignature);
    }
    internal static void LoadDocument(Stream stream, Document document)
    {
        // The primary signature is tested first. A stream that matches neither is left unread and
        // the document unchanged.
        if (HasSignature(stream, PrimarySignature))
        {
            LoadPrimary(stream, document);
            return;
        }
        if (HasSignature(stream, SecondarySignature))
        {
            LoadSecondary(stream, document);
        }
    }
    private static void LoadPrimary(Stream stream, Document document)
    {
        // The skipped fields are read only to advance. Counting from the signature, the text
        // offset is at byte 24, the text length at byte 52 and the header length at byte 60.
        BinaryReader reader = new BinaryReader(stream);
        reader.ReadUInt32();
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadBytes(16);
        long textPosition = reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadBytes(16);
        uint textLength = reader.ReadUInt32();
        reader.ReadUInt32();
        uint headerLength = reader.ReadUInt32();
        // The range is checked before anything is written, so a bad offset or length throws
        // InvalidDataException without changing the document.
        CheckRange(stream, textPosition, textLength);
        DocumentBuilder builder = new DocumentBuilder(document);
        reader.BaseStream.Position = textPosition;
        WriteText(reader, builder, textLength);
        if (headerLength > 0)
        {
            // The header text is read right after the body with no seek, so its range starts at
            // textPosition + textLength.
            CheckRange(stream, textPosition + textLength, headerLength);
            builder.MoveToHeaderFooter(HeaderFooterType.HeaderPrimary);
            WriteText(reader, builder, headerLength);
        }
        CompatibilityOptions compatibilityOptions = document.CompatibilityOptions;
        // OptimizeFor runs first, and the flags set below are applied on top of it.
        compatibilityOptions.OptimizeFor(MsWordVersion.Word2000);
        compatibilityOptions.AlignTablesRowByRow = true;
        compatibilityOptions.ConvMailMergeEsc = true;
        compatibilityOptions.DoNotUseHTMLParagraphAutoSpacing = true;
        compatibilityOptions.FootnoteLayoutLikeWW8 = true;
        compatibilityOptions.ForgetLastTabAlignment = true;
        compatibilityOptions.LayoutRawTableWidth = true;
        compatibilityOptions.LayoutTableRowsApart = true;
        compatibilityOptions.NoSpaceRaiseLower = true;
        compatibilityOptions.PrintColBlack = true;
        compatibilityOptions.ShapeLayoutLikeWW8 = true;
        compatibilityOptions.ShowBreaksInFrames = true;
        compatibilityOptions.SuppressSpBfAfterPgBrk = true;
        compatibilityOptions.SwapBordersFacingPgs = true;
        compatibilityOptions.UICompat97To2003 = true;
        compatibilityOptions.UsePrinterMetrics = true;
        compatibilityOptions.UseWord97LineBreakRules = true;
    }
    private static void LoadSecondary(Stream stream, Document document)
    {
        BinaryInput input = new BinaryInput(stream);
        input.ReadUInt32();
        input.ReadUInt16();
        input.ReadUInt16();
        // Counting from the signature, the text start is at byte 20 and the text end at byte 24.
        input.Skip(12);
        uint textStart = input.ReadUInt32();
        uint textEnd = input.ReadUInt32();
        // Guards the unsigned subtraction below, which would otherwise wrap to a huge length.
        if (textEnd < textStart)
        {
            throw new InvalidDataException();
        }
        uint textLength = textEnd - textStart;
        CheckRange(stream, textStart, textLength);
        DocumentBuilder builder = new DocumentBuilder(document);
        input.BaseStream.Position = textStart;
        WriteText(input, builder, textLength);
    }
    /// <summary>
    /// source is either a BinaryReader or a BinaryInput. Each byte becomes one char, so only U+0000
    /// to U+00FF can appear.
    /// </summary>
    private static void WriteText(object source, DocumentBuilder builder, uint count)
    {
        StringBuilder text = new StringBuilder();
        for (int index = 0; index < count; index++)
        {
            char current = (char)((source is BinaryReader) ? ((BinaryReader)source).ReadByte() : ((BinaryInput)source).ReadByte());
            // Pending text is flushed before each break character, so chunks reach the builder in
            // the order they were read.
            if (IsBreakChar(current))
            {
                builder.Write(text.ToString());
                text.Length = 0;
            }
            switch (current)
            {
                case '\u0001':
                    continue;

                case '\n':
                    continue;
            }
            text.Append(current);
        }
        // Writes what is left after the last break; nothing is written when it is empty.
        if (text.Length > 0)
        {
            builder.Write(text.ToString());
        }
    }
    private static bool IsBreakChar(char value)
    {
        switch (value)
        {
            case '\u0001':
            case '\n':
            case '\f':
            case '\r':
                break;

            default:
                return false;
        }
        return true;
    }
    private static void CheckRange(Stream stream, long position, uint count)
    {
        long length = stream.Length;
        // Comparing count with length - position avoids adding the two values. E.g. length 100,
        // position 90 and count 20 throw, and count 10 passes.
        if (position < 0 || position > length || count > length - position)
        {
            throw new InvalidDataException();
        }
    }
    private static bool HasSignature(Stream stream, byte[] signature)
    {
        int length = signature.Length;
        // A stream shorter than the signature cannot match and is not read.
        if (stream.Length < length)
        {
            return false;
        }
        byte[] header = new byte[length];
        int read = stream.Read(header, 0, length);
        // The position moves back by exactly the number of bytes read, leaving the stream where it
        // was.
        stream.Position -= read;
        return ArrayHelper.AreEqual(header, signature);
    }
}
