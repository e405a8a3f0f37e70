using System.IO;
using System.Text;

internal sealed class ExponentCharacterNode : CodecBase3
{
    private string text;

    internal ExponentCharacterNode(RenderJob job, int character) : base(job)
    {
        // The stored character keeps only the low 16 bits of the given code.
        text = ((char)(ushort)character).ToString();
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        // Without a handle, nothing is read and no output is set.
        if (GetHandle() == null)
        {
            return;
        }

        // The byte is consumed on either branch, including -1 at end of stream.
        int next = stream.ReadByte();
        // Only 'E' (69) continues: it is appended to the stored character and handed on as
        // accumulated text. Any other byte sets a failure response.
        if (next == 69)
        {
            StringBuilder builder = new StringBuilder(text);
            builder.Append((char)next);
            GetHandle().SetOutput(new BufferedFlushHandler(GetHandle(), new TextAccumulatorStep(GetHandle(), builder.ToString())));
            return;
        }

        GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
    }
}
