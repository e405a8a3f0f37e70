/// <summary>
/// Parses a big-endian header in the constructor, with each read following the previous one, so
/// moving any read shifts every later field. A Version of 0 reads 66 bytes, stops after Index and
/// leaves the later fields zero. A nonzero Version adds three uints after Checksum and two after
/// Index, for 86 bytes. Versions above 1 also read five 16-bit fields, for 96 bytes. BuildFlags
/// maps Mode bits 0, 1, 4 and 5 to flag values 2, 4, 8 and 1, so Mode 0x21 gives 3.
/// </summary>
internal sealed class ImageHeader5
{
internal ushort Version;
internal short Unit;
internal ushort Level;
internal ushort Depth;
internal ushort Stride;
internal short Left;
internal short Top;
internal short Right;
internal short Bottom;
internal short MinX;
internal short MinY;
internal short MaxX;
internal short MaxY;
internal short OriginX;
internal short OriginY;
internal short Rotation;
internal byte[]Padding;
internal uint Checksum;
internal uint Extra1;
internal uint Extra2;
internal uint Extra3;
internal byte[]TailBytes;
internal ushort Mode;
internal ushort Count;
internal ushort Offset;
internal short ScaleX;
internal short ScaleY;
internal short ScaleZ;
internal ushort Stamp;
internal ushort Index;
internal uint Extra4;
internal uint Extra5;
internal short Bias;
internal short Gain;
internal ushort Extra6;
internal ushort Extra7;
internal ushort Extra8;
internal ImageHeader5(BinaryStreamReader reader)
{
this.Version=reader.ReadBigEndianUInt16();
this.Unit=reader.ReadBigEndianInt16();
this.Level=reader.ReadBigEndianUInt16();
this.Depth=reader.ReadBigEndianUInt16();
this.Stride=reader.ReadBigEndianUInt16();
this.Left=reader.ReadBigEndianInt16();
this.Top=reader.ReadBigEndianInt16();
this.Right=reader.ReadBigEndianInt16();
this.Bottom=reader.ReadBigEndianInt16();
this.MinX=reader.ReadBigEndianInt16();
this.MinY=reader.ReadBigEndianInt16();
this.MaxX=reader.ReadBigEndianInt16();
this.MaxY=reader.ReadBigEndianInt16();
this.OriginX=reader.ReadBigEndianInt16();
this.OriginY=reader.ReadBigEndianInt16();
this.Rotation=reader.ReadBigEndianInt16();
this.Padding=reader.ReadBytes(10);
this.Checksum=reader.ReadBigEndianUInt32();
if(this.Version>0)
{
this.Extra1=reader.ReadBigEndianUInt32();
this.Extra2=reader.ReadBigEndianUInt32();
this.Extra3=reader.ReadBigEndianUInt32();
}
this.TailBytes=reader.ReadBytes(4);
this.Mode=reader.ReadBigEndianUInt16();
this.Count=reader.ReadBigEndianUInt16();
this.Offset=reader.ReadBigEndianUInt16();
this.ScaleX=reader.ReadBigEndianInt16();
this.ScaleY=reader.ReadBigEndianInt16();
this.ScaleZ=reader.ReadBigEndianInt16();
this.Stamp=reader.ReadBigEndianUInt16();
this.Index=reader.ReadBigEndianUInt16();
if(this.Version<=0)return;
this.Extra4=reader.ReadBigEndianUInt32();
this.Extra5=reader.ReadBigEndianUInt32();
if(this.Version<=1)return;
this.Bias=reader.ReadBigEndianInt16();
this.Gain=reader.ReadBigEndianInt16();
this.Extra6=reader.ReadBigEndianUInt16();
this.Extra7=reader.ReadBigEndianUInt16();
this.Extra8=reader.ReadBigEndianUInt16();
}
internal FontStyle3 BuildFlags()
{
int flags=0;
flags|=(this.Mode & 1)!=0?2:0;
flags|=(this.Mode & 2)!=0?4:0;
flags|=(this.Mode & 16)!=0?8:0;
return (FontStyle3)(flags|((this.Mode & 32)==0?0:1));
}
}
