/*
 * Defers reading a text chunk: parsing only records where the body starts and skips past it, and
 * the first getter call reopens that offset through OpenReader and decodes the text, version byte
 * and zone tree. The isDecoded flag, kept in JSON along with the offset, stops repeat reads.
 */
using System.Text;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class LazyTextRecord : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;
    [JsonProperty]
    private int textLength;
    [JsonProperty]
    private string text;
    [JsonProperty]
    private sbyte version;
    [JsonProperty]
    private LayoutNode zone;
    [JsonProperty]
    private bool isDecoded;

    protected abstract SerializableBinaryReader OpenReader(long startOffset);

    public int GetTextLength()
    {
        this.EnsureDecoded();
        return this.textLength;
    }

    private void SetTextLength(int value)
    {
        // Comparing through the getter forces decoding first, so a later decode cannot overwrite
        // the value assigned here.
        if (this.GetTextLength() != value)
        {
            this.textLength = value;
        }
    }

    public string GetText()
    {
        if (this.text == null)
        {
            this.EnsureDecoded();
        }

        return this.text;
    }

    private void SetText(string value)
    {
        if (this.GetText() != value)
        {
            this.text = value;
        }
    }

    public sbyte GetVersion()
    {
        this.EnsureDecoded();
        return this.version;
    }

    private void SetVersion(sbyte value)
    {
        if (this.GetVersion() != value)
        {
            this.version = value;
        }
    }

    public LayoutNode GetZone()
    {
        this.EnsureDecoded();
        return this.zone;
    }

    private void SetZone(LayoutNode value)
    {
        if ((object)this.GetZone() != (object)value)
        {
            this.zone = value;
        }
    }

    protected override void ParseBody(SerializableBinaryReader stream)
    {
        this.dataLocation = stream.CurrentPosition();
        stream.SeekTo(stream.CurrentPosition() + this.GetLength());
    }

    private void EnsureDecoded()
    {
        if (!isDecoded)
        {
            this.Decode();
        }
    }

    private void Decode()
    {
        // An empty chunk returns without setting isDecoded, so each later access repeats this
        // check and the fields keep their defaults.
        if (this.GetLength() == 0)
        {
            return;
        }

        byte[] characters;
        using(SerializableBinaryReader dataStream = OpenReader(dataLocation))
        {
            // Layout: a 24-bit big-endian length, that many UTF-8 bytes, one signed version byte,
            // then the zone tree.
            this.textLength = dataStream.ReadInt24BigEndian();
            characters = dataStream.ReadBytes(this.textLength);
            this.text = Encoding.UTF8.GetString(characters, 0, characters.Length);
            this.version = dataStream.ReadSByte();
            this.zone = new LayoutNode(dataStream, (LayoutNode)null, (LayoutNode)null, this);
        }

        // Set only after every read succeeds, so a read that throws leaves the record undecoded.
        this.isDecoded = true;
    }
}
