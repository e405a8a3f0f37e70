/*
 * Reads one byte and, through femg, gives the handle a reader chosen by the byte's range: 48 to
 * 126 go to ShortcutCommandReader, 46 to CadEntityCodeReader, the rest of 33 to 47 to
 * TokenReader2, and everything else to FailureResponse.
 */
using System.IO;
internal sealed class ByteTokenizer : CodecBase3
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        int code = stream.ReadByte();
        if (code > 47)
        {
            if (code < 127)
            {
                GetHandle().femg(new ShortcutCommandReader(GetHandle(), code));
                return;
            }
        }
        if (code > 32 && code < 48)
        {
            if (code == 46)
            {
                GetHandle().femg(new CadEntityCodeReader(GetHandle()));
                return;
            }
            GetHandle().femg(new TokenReader2(GetHandle(), code));
            return;
        }
        else
        {
            // ReadByte returns -1 at end of stream, which gets false; any other unmatched byte
            // gets true.
            if (code == -1)
            {
                GetHandle().femg(new FailureResponse(GetHandle(), false));
                return;
            }
            GetHandle().femg(new FailureResponse(GetHandle(), true));
            return;
        }
    }
}
