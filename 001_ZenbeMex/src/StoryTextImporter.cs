/*
 * Reads story text from an OLE compound file into a document. A stream named by a table string is
 * read through CompatHelper, a piece table is built from a second stream named by Getdocpos(), and
 * seven stories are copied, each into its own paragraph of one new section. Built-in and custom
 * properties are then read from two optional streams.
 */
using System.IO;
using System.Linq;
using System.Text;
using ZenbeMex;

internal sealed class StoryTextImporter
{
    private CompatHelper mFFDocReader;
    private PieceTable mMainDoc;
    private BinaryReader mWideTextReader;
    private BinaryReader mASCIITextReader;

    private StoryTextImporter()
    {
    }

    /// <summary>
    /// A new instance for each call keeps the reader fields of one import out of the next.
    /// </summary>
    internal static bool Import(Stream inputStream, ZenbeMex.Document realDoc)
    {
        StoryTextImporter create = new StoryTextImporter();
        return create.Dodocanal(inputStream, realDoc);
    }

    private bool Dodocanal(Stream inputStream, ZenbeMex.Document realDoc)
    {
        OleCompoundFile oleCompoundFile = new OleCompoundFile(inputStream);
        Stream stream = oleCompoundFile.GetRootStorage().OpenStream(StringTable2.Lookup(-2076771826));
        BinaryReader mWordStream = new BinaryReader(stream, System.Text.Encoding.Unicode);
        this.mFFDocReader = new CompatHelper(mWordStream, (ZenbeMex.IWarningCallback)null, 0);
        // Import stops with false, leaving realDoc untouched, when ReadFastSaveStructures returns
        // true or the file is encrypted.
        if (this.mFFDocReader.ReadFastSaveStructures())
        {
            return false;
        }
        if (this.mFFDocReader.IsEncrypted)
        {
            return false;
        }
        this.mFFDocReader.ReadFFDocData(mWordStream, 0);
        // Both readers wrap the same stream, so setting the wide reader's BaseStream.Position
        // before a read also positions the single-byte reader.
        this.mWideTextReader = new BinaryReader(stream, EncodingProvider.GetEncoding(true));
        this.mASCIITextReader = new BinaryReader(stream, EncodingProvider.GetEncoding(false));
        BinaryReader fibReader = new BinaryReader((Stream)oleCompoundFile.GetRootStorage().OpenStream(this.mFFDocReader.Getdocpos()));
        this.mMainDoc = new PieceTable(this.mFFDocReader, fibReader, false);
        realDoc.AppendChild(new ZenbeMex.Section((ZenbeMex.DocumentBase)realDoc));
        realDoc.FirstSection.AppendChild(new ZenbeMex.Body(realDoc));
        ZenbeMex.Body body = realDoc.FirstSection.Body;
        // Stories are appended in a fixed order, Main through HeaderTextBox, one paragraph each,
        // even when a story is empty.
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Mainstrlen, StoryType2.Main));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Footnotestrlen, StoryType2.Footnote));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Headerstrlen, StoryType2.Header));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Commentstrlen, StoryType2.Comment));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Endnotestrlen, StoryType2.Endnote));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Textboxstrlen, StoryType2.Textbox));
        body.AppendParagraph(this.Comparegetdoc(this.mFFDocReader.Headertextboxstrlen, StoryType2.HeaderTextBox));
        DocumentPropertiesSerializer fileReader = new DocumentPropertiesSerializer((ZenbeMex.IWarningCallback)null);
        fileReader.ReadStreams((Stream)oleCompoundFile.GetRootStorage().TryOpenStream(StringTable2.Lookup(-2076342427)), (Stream)oleCompoundFile.GetRootStorage().TryOpenStream(StringTable2.Lookup(-2076342397)), realDoc.BuiltInDocumentProperties, realDoc.CustomDocumentProperties);
        return true;
    }

    /// <summary>
    /// Copies needChars characters of a story piece by piece, starting at its first character.
    /// Returns empty when the start falls in no piece, and may return fewer characters if the
    /// pieces run out first.
    /// </summary>
    private string Comparegetdoc(int needChars, StoryType2 type)
    {
        int num;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(needChars);
        int charOffset = this.mFFDocReader.Getoffsetbycharpo(type, 0);
        num = this.mMainDoc.Parsecharpos(charOffset);
        if (num == -1)
        {
            return string.Empty;
        }
        // This offset applies to the first piece only: a piece start of 100 and a story offset of
        // 105 give 5, which skips 10 bytes in a two-byte piece or 5 bytes in a one-byte piece and
        // shortens that piece by 5.
        int num2 = charOffset - this.mMainDoc[num].GetRange().GetStart();
        int num3 = needChars;
        while (num3 > 0 && num < this.mMainDoc.GetCount())
        {
            ParagraphStyleRecord charPosition = this.mMainDoc[num];
            int bytesOffsetPosition = charPosition.bytesOffsetPosition;
            int num4 = charPosition.GetRange().GetLength();
            if (num2 > 0)
            {
                bytesOffsetPosition += num2 * (charPosition.usesDirectValue ? 2 : 1);
                num4 -= num2;
            }
            this.mWideTextReader.BaseStream.Position = (long)bytesOffsetPosition;
            // Reads no more characters than are still needed.
            num4 = ((num4 > num3) ? num3 : num4);
            char[] value = (charPosition.usesDirectValue ? this.mWideTextReader : this.mASCIITextReader).ReadChars(num4);
            stringBuilder.Append(value);
            num3 -= num4;
            num++;
            num2 = 0;
        }
        return stringBuilder.ToString();
    }
}
