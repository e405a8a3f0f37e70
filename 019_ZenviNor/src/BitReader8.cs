/// <summary>
/// Reads two bits from bmul starting at position bmum, advancing bmum by one per bit and putting
/// the first bit in the high place, so bits 1 then 0 give 2. ApplyRenderMode turns procedure 1, 2
/// and 3 into the flag pairs {false,true}, {true,false} and {true,true} for the owner's bdkz; any
/// other value sends {false,false}.
/// </summary>
internal sealed class BitReader8 : CadObjectBase2
{
    public byte ReadTwoBits()
    {
        BitBuffer bits = this.bmul;
        long position = this.bmum;
        this.bmum = position + 1;
        int high = bits[position] ? 1 : 0;

        bits = this.bmul;
        position = this.bmum;
        this.bmum = position + 1;
        int low = bits[position] ? 1 : 0;

        return (byte)(high << 1 | low);
    }

    public void ApplyRenderMode(int procedure)
    {
        if (procedure == 1)
        {
            this.GetOwner().bdkz(new[] { false, true });
        }
        else if (procedure == 2)
        {
            this.GetOwner().bdkz(new[] { true, false });
        }
        else if (procedure == 3)
        {
            this.GetOwner().bdkz(new[] { true, true });
        }
        else
        {
            this.GetOwner().bdkz(new[] { false, false });
        }
    }
}
