/// <summary>
/// Accepts a header only when eight bytes are read and both big-endian integers match fixed values;
/// a short read returns false. ReadHeader ignores length, seeks to absolute offset 12 and wraps the
/// next eight bytes.
/// </summary>
[Tag]internal sealed class HeaderReader:IStreamProbe{public bool IsValidHeader(SelneNo.StreamContainer
 stream,int contentBlockLength){bool result=false;byte[]buf=new byte[8];if(stream.Read(buf)==8){int blockId=ByteOrderConverter.ReadInt32BigEndian(buf,0);int blockKey
=ByteOrderConverter.ReadInt32BigEndian(buf,4);if(blockId==943868237)result=1651665268==blockKey;else result=false;}return result;}public ResourceBase ReadHeader(
SelneNo.StreamContainer stream,int length){stream.Seek(12L,SelneNo.SeekOrigin.Begin);return new QuadShortRecord(PsdIoHelpers.ReadBytes(stream,8L));}}
