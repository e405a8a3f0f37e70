/*
 * Two parser steps that read a BufferedStream and choose the next step by calling SetOutput on the
 * shared handle. One skips past a semicolon. The other looks up a style record by a key built from
 * bytes already seen, applies it to the stream, and picks the next step from the byte after it.
 */
using System.IO;
using System.Text;

internal sealed class SemicolonSuffix : CodecBase3
{
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        // ReadByte returns -1 at end of stream, and bytes are consumed up to and including the
        // first ';'.
        int value = stream.ReadByte();
        bool found = false;
        for (; value != -1; value = stream.ReadByte())
        {
            if (value == ';')
            {
                found = true;
                break;
            }
        }
        // Reaching the end without a ';' hands control to a FailureResponse.
        if (!found)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        GetHandle().SetOutput(new ByteOrderDetector(GetHandle()));
    }
}

internal sealed class CodeLookupState : CodecBase3
{
    private int intermediate;
    private int finalByte;
    private string parameters;
    private int prefix;

    internal CodeLookupState(RenderJob job, int finalByte, int prefix, int intermediate, string parameters) : base(job)
    {
        this.finalByte = finalByte;
        this.prefix = prefix;
        this.intermediate = intermediate;
        this.parameters = parameters;
    }

    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        // The lookup key is prefix, intermediate, then finalByte minus 32, each as a char, with
        // zero values left out. Example: prefix 0, intermediate 0 and finalByte 109 give the key
        // "M".
        StringBuilder key = new StringBuilder();
        if (prefix != 0)
        {
            key.Append((char)prefix);
        }
        if (intermediate != 0)
        {
            key.Append((char)intermediate);
        }
        if (finalByte != 0)
        {
            key.Append((char)(finalByte - 32));
        }
        IBinaryRecord record = GetHandle().styleWriter.Find(key.ToString());
        if (record == null)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        // The key passed to Apply also carries parameters before the final char, while the lookup
        // above used the key without them.
        key = new StringBuilder();
        if (prefix != 0)
        {
            key.Append((char)prefix);
        }
        if (intermediate != 0)
        {
            key.Append((char)intermediate);
        }
        key.Append(parameters);
        if (finalByte != 0)
        {
            key.Append((char)(finalByte - 32));
        }
        GetHandle().styleWriter.Apply(record, key.ToString(), stream);
        int next = stream.ReadByte();
        // The byte after the sequence picks the next step. Digits 48 to 57 and '+', '-' and '.' go
        // to CharTokenizer, 64 to 94 to ControlCodeStep, and 33 to 47 to TokenReader2. '+', '-'
        // and '.' lie in that last range, but the first test catches them. Anything else,
        // including -1 at end, fails.
        if ((next > 47 && next < 58) || next == '+' || next == '-' || next == '.')
        {
            GetHandle().SetOutput(new CharTokenizer(GetHandle(), next, prefix, intermediate, string.Empty));
            return;
        }
        if (next > 63 && next < 95)
        {
            GetHandle().SetOutput(new ControlCodeStep(GetHandle(), next, prefix, intermediate, string.Empty));
            return;
        }
        if (next > 32 && next < 48)
        {
            GetHandle().SetOutput(new TokenReader2(GetHandle(), next));
            return;
        }
        GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
    }
}
