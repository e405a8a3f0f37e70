/*
 * Holds a text message that is written as a varint type code followed by the string. The stream
 * constructor reads only the string, so the type code must already have been consumed.
 */
using System.IO;

internal sealed class TextRecord : EnumWriterBase
{
    private readonly string text;

    public TextRecord(string text) : base(WorkerMessageType.SendMessage)
    {
        this.text = text;
    }

    public TextRecord(Stream stream) : base(WorkerMessageType.SendMessage)
    {
        this.text = BinarySerializer.ReadString(stream);
    }
    public string GetText() { return text; }
    public override void GetTypeCode(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetTypeCode(), stream);
        BinarySerializer.Write(text, stream);
    }
}
