/*
 * Feeds bytes to the job handle's image writer and sets one output on the handle. The constructor
 * pushes any initial bytes with no stream attached. Serialize then reads from the buffered stream
 * until a control byte, end of stream or a byte the writer rejects ends the loop.
 */
using System.IO;

internal sealed class ControlCodeParser : CodecBase3
{
    internal ControlCodeParser(RenderJob job, byte[] data)
        : base(job)
    {
        if (data != null)
        {
            foreach (byte value in data)
            {
                GetHandle().imageWriter.ParseByte(value, null);
            }
        }
    }

    internal override bool TryRead()
    {
        return false;
    }


    public override void Serialize(BufferedStream bufSteam)
    {
        // The stream is read only when the handle is completed; otherwise a failure response is
        // set at once.
        if (!GetHandle().IsCompleted())
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
        else
        {
            int value;

            do
            {
                value = bufSteam.ReadByte();

                if (value > 7 && value < 16 || // 0x08 to 0x0F
                    value == 27 || value == 64) // 0x1B or 0x40
                {
                    GetHandle().SetOutput(new CharacterCommand(GetHandle(), value));
                    return;
                }
                // ReadByte returns -1 at end of stream, and that is reported as a failure instead
                // of being parsed.
                if (value == -1)
                {
                    GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                    return;
                }
            }
            while (GetHandle().imageWriter.ParseByte(value, bufSteam));

            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));

        }
    }
}
