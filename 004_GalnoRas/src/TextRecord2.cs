/*
 * Carries a text payload tagged with the SendLicense message type.
 */
using System.IO;
using GalnoRas.Conversion.FileTypes;

internal sealed class TextRecord2 : EnumWriterBase
{
    private readonly string text;

    public TextRecord2(string txt)
        : base(WorkerMessageType.SendLicense)
    {
        text = txt;
    }

    public TextRecord2(Stream preview)
        : base(WorkerMessageType.SendLicense)
    {
        text = BinarySerializer.ReadString(preview);
    }

    public string GetText()
    {
        return text;
    }


    /// <summary>
    /// Writes the message type as a varint and then the text. The stream constructor reads only the
    /// text, so its stream must already be positioned past the type.
    /// </summary>
    public override void WriteTo(Stream bundle)
    {
        BinarySerializer.WriteVarInt((int)GetMessageType(), bundle);
        BinarySerializer.Write(text, bundle);
    }
}
