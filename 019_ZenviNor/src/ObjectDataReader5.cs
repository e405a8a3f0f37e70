/*
 * Picks the handle's next state by checking whether the stream continues a fixed three-byte
 * sequence. An immediate end of stream gives FailureResponse, a full match gives EntityTagReader,
 * and anything else gives ControlCodeParser with the bytes seen so far.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ObjectDataReader5 : CodecBase3
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(System.IO.BufferedStream a)
    {
        int remaining, current;
        byte[] bomTail = new byte[] {187, 191};
        remaining = bomTail.Length;
        current = a.ReadByte();
        if (current == -1)
        {
            GetHandle().SwitchTo(new FailureResponse(GetHandle(), false));
            return;
        }

        System.Collections.Generic.List<byte> bytes;
        bool isBom = true;
        bytes = new System.Collections.Generic.List<byte>();
        // 239 is put in first without being read from the stream, so the replayed bytes always
        // begin with it.
        bytes.Add((byte)239);
        while (current != -1 && remaining > 0)
        {
            bytes.Add((byte)current);
            // A mismatch does not end the loop, and both remaining bytes are still read. For
            // example, input 187, 65 yields the bytes 239, 187, 65 with isBom false.
            if (current != bomTail[bomTail.Length - remaining])
            {
                isBom = false;
            }

            remaining--;
            if (remaining > 0)
            {
                current = a.ReadByte();
            }
        }

        // remaining above 0 means the stream ended early. For example, 187 alone yields 239, 187
        // and goes to ControlCodeParser.
        if (isBom && remaining == 0)
        {
            GetHandle().SwitchTo(new EntityTagReader(GetHandle()));
            return;
        }

        GetHandle().SwitchTo(new ControlCodeParser(GetHandle(), bytes.ToArray()));
    }
}
