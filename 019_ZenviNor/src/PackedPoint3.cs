/// <summary>
/// Wraps a 16-byte big-endian record with a 16-bit flag at offset 0 and the X, Y and Z floats at
/// offsets 2, 6 and 10. The default constructor writes flag 1 and the point (0,0,1). The byte-array
/// constructor throws FormatException unless the length is 16. GetSize and GetFlags return
/// constants, while GetCrc returns the data length passed through StreamPaddingHelper.Align.
/// </summary>
[StringValue]
internal sealed class PackedPoint3:BinaryBlockRecord
{
public PackedPoint3():base()
{
base.SetData(new byte[16]);
this.SetFlags9(1);
this.SetX(0f);
this.SetY(0f);
this.SetZ(1f);
}
public PackedPoint3(float x,float y,float z):this()
{
this.SetX(x);
this.SetY(y);
this.SetZ(z);
}
public PackedPoint3(byte[]data)
{
if(data.Length!=16)
throw new System.FormatException(ResourceStrings2.GetString(-923666856));
base.SetData(data);
}
public short GetFlags9()
=>BigEndianConverter.ReadInt16BigEndian(base.GetData(),0);
private void SetFlags9(short value)
{
BigEndianConverter.Int16ToBigEndianBytes(value).CopyTo(base.GetData(),0);
}
public float GetX()
=>BigEndianConverter.ReadSingleBigEndian(base.GetData(),2);
public void SetX(float value)
{
BigEndianConverter.SingleToBigEndianBytes(value).CopyTo(base.GetData(),2);
}
public float GetY()
=>BigEndianConverter.ReadSingleBigEndian(base.GetData(),6);
public void SetY(float value)
{
BigEndianConverter.SingleToBigEndianBytes(value).CopyTo(base.GetData(),6);
}
public float GetZ()
=>BigEndianConverter.ReadSingleBigEndian(base.GetData(),10);
public void SetZ(float value)
{
BigEndianConverter.SingleToBigEndianBytes(value).CopyTo(base.GetData(),10);
}
[System.Runtime.CompilerServices.SpecialName]
public override int GetSize()
=>1702391873;
[System.Runtime.CompilerServices.SpecialName]
public override int GetCrc()
{
int size=0;
if(base.GetData()!=null)size+=base.GetData().Length;
size=StreamPaddingHelper.Align(size);
return size;
}
[System.Runtime.CompilerServices.SpecialName]
public override int GetFlags()
=>4;
}
