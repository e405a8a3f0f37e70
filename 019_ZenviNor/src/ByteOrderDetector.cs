/*
 * Inspects the first bytes of a stream and sends one of three outcomes to the handle through femg.
 * End of stream gives a FailureResponse with false, and a first byte other than 42 gives a
 * CharacterCommand carrying that byte. A first byte of 42 followed by two uppercase characters
 * gives a SemicolonSuffix, and any other sequence gives a FailureResponse with true. TryRead
 * always returns false.
 */
using System.IO;

internal sealed class ByteOrderDetector : CodecBase3
{
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        var value = stream.ReadByte();
        if (value == -1)
        {
            this.GetHandle().femg(new FailureResponse(this.GetHandle(), false));
            return;
        }

        if (value != 42)
        {
            this.GetHandle().femg(new CharacterCommand(this.GetHandle(), value));
            return;
        }

        value = stream.ReadByte();
        // At end of stream ReadByte returns -1, which casts to a non-letter character, so a short
        // stream ends up in the FailureResponse with true.
        if (char.IsUpper((char)value))
        {
            value = stream.ReadByte();
            if (char.IsUpper((char)value))
            {
                this.GetHandle().femg(new SemicolonSuffix(this.GetHandle()));
                return;
            }
        }

        this.GetHandle().femg(new FailureResponse(this.GetHandle(), true));
    }
}
