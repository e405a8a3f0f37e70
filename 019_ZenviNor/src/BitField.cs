/// <summary>
/// Keeps a uint split into bit 0, bit 1 and bits 2–31. Each setter masks its input so the other
/// bits stay as they were; for example, SetSecondBit(3) sets only bit 1.
/// </summary>
internal struct BitField
{
private uint value;
public uint GetLowBit()
=>this.value & 1u;
public void SetLowBit(uint bit)
{
this.value=(uint)(this.value & ~1u | bit & 1u);
}
public uint GetSecondBit()
=>(this.value & 2u)>> 1;
public void SetSecondBit(uint bit)
{
this.value=(uint)(this.value & ~2u | bit << 1 & 2u);
}
public uint GetHighBits()
=>(uint)this.value>> 2;
public void SetHighBits(uint bits)
{
this.value=(uint)(this.value & 3u | bits << 2);
}
public BitField ReadFrom(System.IO.BinaryReader reader)
{
this.value=reader.ReadUInt32();
return this;
}
}
