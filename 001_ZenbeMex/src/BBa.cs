/// <summary>
/// Holds one flag stored as a 16-bit value: any nonzero value reads as true, and true writes as 1.
/// </summary>
internal sealed class BBa : rya
{
    internal bool a;

    internal BBa()
    {
    }

    internal BBa(System.IO.BinaryReader reader)
    {
        this.a = (reader.ReadInt16() != 0);
    }

    void rya.rya1RIa(System.IO.BinaryWriter writer)
    {
        writer.Write((short)(this.a ? 1 : 0));
    }
}
