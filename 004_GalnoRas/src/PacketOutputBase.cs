/*
 * Base for packet output that requires a non-null ByteWriter at construction and leaves output
 * access and finishing to subclasses.
 */
using System;

internal abstract class PacketOutputBase
{
    private readonly ByteWriter output;

    public abstract ByteWriter GetOutput();

    public abstract void Finish();

    internal PacketOutputBase(ByteWriter bcpgOut)
    {
        if (bcpgOut == null)
        {
            throw new ArgumentNullException("bcpgOut");
        }

        this.output = bcpgOut;
    }

}
