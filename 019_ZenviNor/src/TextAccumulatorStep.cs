/*
 * One step of a byte-driven reader that gathers characters into a token. Each Serialize call reads
 * one byte and installs the next step on the job with SetOutput. Bytes 59 and 32 end the token and
 * look it up in the resource cache, byte 10 discards it, end of stream fails, and any other byte
 * is appended. Reading 65, 66 and then 32 builds "AB" and looks it up.
 */
using System.IO;
using System.Text;

internal sealed class TextAccumulatorStep : CodecBase3
{
    private string accumulatedText;

    internal TextAccumulatorStep(RenderJob job, string text)
        : base(job)
    {
        accumulatedText = text;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        int nextByte;
        IBinaryRecord record;
        StringBuilder builder;
        if (GetHandle() == null)
        {
            return;
        }
        nextByte = stream.ReadByte();
        if (nextByte == 59 || nextByte == 32)
        {
            record = GetHandle().GetResourceCache().__nb85db2448c29c38df1ac247a(accumulatedText);
            if (record == null)
            {
                GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                return;
            }
            // A NullNameProvider consumes one more byte and hands it to a CharacterCommand instead
            // of continuing with the token.
            if (record is NullNameProvider)
            {
                nextByte = stream.ReadByte();
                GetHandle().SetOutput(new CharacterCommand(GetHandle(), nextByte));
                return;
            }
            // A 32 passes the record and the token plus that byte to TokenState; a 59 starts a
            // fresh empty token.
            if (nextByte == 32)
            {
                builder = new StringBuilder(accumulatedText);
                builder.Append((char)nextByte);
                GetHandle().SetOutput(new TokenState(GetHandle(), record, builder.ToString()));
            }
            else
            {
                GetHandle().SetOutput(new TextAccumulatorStep(GetHandle(), string.Empty));
            }
        }
        else
        {
            if (nextByte == 10)
            {
                GetHandle().SetOutput(new TextAccumulatorStep(GetHandle(), string.Empty));
                return;
            }
            if (nextByte == -1)
            {
                GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                return;
            }
            // Each byte creates a new step holding the longer text, so the text grows by one
            // character per step.
            builder = new StringBuilder(accumulatedText);
            builder.Append((char)nextByte);
            GetHandle().SetOutput(new TextAccumulatorStep(GetHandle(), builder.ToString()));
        }
    }
}
