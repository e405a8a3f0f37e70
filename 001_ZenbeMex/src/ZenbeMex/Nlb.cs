/*
 * Serializes records given to oib1RId into a private MemoryStream via vib, exposes that stream
 * through oib1RIc, and oib1RIe passes its bytes, with 49, to base method f.
 */
using System.IO;

namespace ZenbeMex;

internal sealed class Nlb : Flb
{
    private readonly MemoryStream buffer = new MemoryStream();

    public Nlb(Stream stream)
        : base(stream)
    {
    }

    public Nlb(Stream stream, int size, bool flag)
        : base(stream, size, flag)
    {
    }

    public override void oib1RId(lib record)
    {
        new vib(this.buffer).vib1RIHj4TVxtGw1hLkqbR7(record);
    }

    public override Stream oib1RIc()
    {
        return this.buffer;
    }

    public override void oib1RIe()
    {
        this.f(49, this.buffer.ToArray());
    }
}
