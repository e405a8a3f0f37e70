/*
 * Decodes a named entry from the header stream, whose index takes one or two bytes, and attaches
 * it to the node on top of the state stack.
 */
using System;

internal abstract class ExtendedByteDecoder : CodecBase4
{
    /// <summary>
    /// Subclasses return false to limit the index to a single byte.
    /// </summary>
    protected virtual bool HasExtendedValue()
    {
        return true;
    }

    internal override bool ReadEntity(IRenderState2 a, StyledElement b)
    {
        if (a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        NamedEntry2 h = b as NamedEntry2;

        if (h == null)
        {
            return false;
        }

        if (a.GetHeader() == null)
        {
            return false;
        }

        try
        {
            int n = 0;

            // Any other first byte is the low byte and the next byte the high byte, so 0x34 0x12
            // gives 0x1234. A first byte of 0xFF keeps the index at 0xFF and turns the next byte
            // into a name length, so 0xFF 0x03 reads a three-character name.
            h.SetIndex(a.GetHeader().ReadBytes(1)[0]);

            if ((h.GetIndex() & 0xff) != 0xff)
            {
                if (HasExtendedValue())
                {
                    byte by = a.GetHeader().ReadBytes(1)[0];
                    h.SetIndex((by << 8) | (h.GetIndex()));
                }
            }
            else
            {
                n = a.GetHeader().ReadBytes(1)[0];
            }

            if (n > 0)
            {
                h.SetName(a.GetHeader().ReadString(n));
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 a, StyledElement b)
    {
        if (a == null)
        {
            return false;
        }

        NamedEntry2 h = b as NamedEntry2;

        if (h == null)
        {
            return false;
        }

        // With an empty stack the entry gets no parent, but base processing still runs.
        if (a.GetStack().Count > 0)
        {
            a.GetStack().Peek().GetNode().GetChildren().Add(h);
        }

        return base.ProcessEntity(a, b);
    }
}
