/*
 * Reads one type byte from the stream and installs the next reader, chosen by that byte, on the
 * shared handle.
 */
using System.IO;

internal sealed partial class ByteSentinelReader : CodecBase3
{
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        int sType = stream.ReadByte();

        // Zero and 255 install another reader of this type; any other value, including -1 at end
        // of stream, becomes a CharacterCommand.
        if ((sType == 0) || (sType == 255))
        {
            this.GetHandle().femg(new ByteSentinelReader(this.GetHandle()));
        }
        else
        {
            this.GetHandle().femg(new CharacterCommand(this.GetHandle(), sType));
        }
    }
}
