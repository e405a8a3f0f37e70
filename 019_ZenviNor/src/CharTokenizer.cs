/*
 * Forms one step of a byte-driven tokenizer state machine. Each instance holds the text built so
 * far and the current code. Serialize appends the current code as a char, reads one more byte, and
 * sets the handle's next state according to that byte's range. The great-bit and hex codes pass
 * unchanged to the next state.
 */
using System.IO;
using System.Text;

internal class CharTokenizer : CodecBase3
{
    private int decimalCode;
    private int greatBitCode;
    private string hex;
    private int hexCode;
    internal CharTokenizer(RenderJob streamReader, int value, int greatBit, int hexCode, string hexString)
        : base(streamReader)
    {
        this.decimalCode = value;
        this.greatBitCode = greatBit;
        this.hexCode = hexCode;
        this.hex = hexString;
    }
    internal override bool TryRead()
    {
        return false;
    }
    public override void Serialize(BufferedStream stream)
    {
        StringBuilder buff = new StringBuilder(hex);
        buff.Append((char)decimalCode);
        int c = stream.ReadByte();
        // Digits 48 to 57 and '.' (46) stay in this same state, so a run like "1.5" keeps
        // accumulating.
        if ((c > 47 && c < 58) || c == 46)
        {
            GetHandle().SetOutput(new CharTokenizer(GetHandle(), c, greatBitCode, hexCode, buff.ToString()));
        }

        else if ((c > 63 && c < 95) || (c == 45))
        {
            // Codes 64 to 94, or '-' (45), move to a control-code step.
            GetHandle().SetOutput(new ControlCodeStep(GetHandle(), c, greatBitCode, hexCode, buff.ToString()));
        }

        else if (c > 95 && c < 127)
        {
            GetHandle().SetOutput(new CodeLookupState(GetHandle(), c, greatBitCode, hexCode, buff.ToString()));
        }

        else
        {
            // Anything else, including 95, 127 and above, and -1 at end of stream, becomes a
            // failure state.
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
        }
    }
}
