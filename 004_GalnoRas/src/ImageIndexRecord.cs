/*
 * Carries an image-preparing worker message: text, keywords, a count, image frames and a payload
 * stream. One constructor takes the values directly, the other reads them from a binary stream.
 * WriteTo serializes them in the same field order, preceded by a leading value.
 */
using GalnoRas.Search.Common;
using System.IO;

internal sealed class ImageIndexRecord : EnumWriterBase
{
    private string text;
    private string[] keywords;
    private int count;
    private ImageFrame[] frames;
    private Stream stream;

    public ImageIndexRecord(string text, string[] keywords, int count, ImageFrame[] frames, Stream stream) : base(WorkerMessageType.ImagePreparing)
    {
        SetText(text);
        SetKeywords(keywords);
        SetCount(count);
        SetFrames(frames);
        SetStream(stream);
    }

    /// <summary>
    /// Reads text, keywords, count, frame count, each frame, then the stream, which is the order
    /// WriteTo uses after its leading value. That leading value is not read here, so input must
    /// start at the text.
    /// </summary>
    public ImageIndexRecord(Stream input) : base(WorkerMessageType.ImagePreparing)
    {
        SetText(BinarySerializer.ReadString(input));
        SetKeywords(BinarySerializer.ReadStrings(input));
        SetCount(BinarySerializer.ReadVarInt(input));
        int frameCount = BinarySerializer.ReadVarInt(input);
        // The array is sized from the stored count before frames are read, so the frame count must
        // precede the frames.
        SetFrames(new ImageFrame[frameCount]);
        for (int i = 0; i < GetFrames().Length; i++)
        {
            GetFrames()[i] = new ImageFrame(input);
        }

        SetStream(BinarySerializer.ReadMemoryStream(input));
    }

    public string Text()
    {
        return this.text;
    }

    private void SetText(string value)
    {
        this.text = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made by callers show up in later writes.
    /// </summary>
    public string[] GetKeywords()
    {
        return this.keywords;
    }

    private void SetKeywords(string[] value)
    {
        this.keywords = value;
    }

    public int GetCount()
    {
        return this.count;
    }

    private void SetCount(int value)
    {
        this.count = value;
    }

    public ImageFrame[] GetFrames()
    {
        return this.frames;
    }

    private void SetFrames(ImageFrame[] value)
    {
        this.frames = value;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    private void SetStream(Stream value)
    {
        this.stream = value;
    }

    public override void WriteTo(Stream output)
    {
        // This value is written first and has no matching read in the Stream constructor. Any
        // change to field order must be made in both places.
        BinarySerializer.WriteVarInt((int)__n262f34f003235fd1bddaf7ea(), output);
        BinarySerializer.Write(Text(), output);
        BinarySerializer.Write(GetKeywords(), output);
        BinarySerializer.WriteVarInt(GetCount(), output);
        BinarySerializer.WriteVarInt(GetFrames().Length, output);
        for (int i = 0; i < GetFrames().Length; i++)
        {
            GetFrames()[i].Save(output);
        }

        BinarySerializer.WriteStream(GetStream(), output);
    }
}
