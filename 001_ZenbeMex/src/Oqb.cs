/// <summary>
/// Hands a fixed three-byte marker to the input at construction and writes it to the output with
/// code 10.
/// </summary>
internal sealed class Oqb : Dqb
{
    private byte[] marker = new byte[] { 80, 71, 80 };

    public Oqb(wqb input)
    {
        input.hJJUgCdDmXVtUJ(this.marker);
    }

    public override void Dqb1RIb(yqb output)
    {
        output.o((Hrb)10, this.marker, true);
    }
}
