using System.Text;
using ZenviNor.CadExceptions.ImageFormats;
/// <summary>
/// Holds a bit stream and the 16-bit CRC computed from its bytes. It also keeps those bytes so they
/// can be read back after the checksum is computed.
/// </summary>
internal sealed class ChecksumBlock : ObjectEntry
{
private byte[] data;
private ushort checksum;
private BitWriter5 source;
///<param name="len">The length.</param>
///<param name="ms">The memory stream.</param>
public ChecksumBlock(int len, BitWriter5 ms)
{
SetType(len);
SetSource(ms);
}
///<summary>
///Gets the memory stream.
///</summary>
///<value>The memory stream.</value>
public BitWriter5 GetSource()
{
return source;
}
///<summary>
///Sets the memory stream.
///</summary>
///<value>The memory stream.</value>
private void SetSource(BitWriter5 value)
{
source = value;
}
///<summary>
///Calculates and returns CRC
///</summary>
///<param name="initial">Initial CRC</param>
///<returns>Calculated CRC</returns>
public ushort ComputeChecksum(ushort initial)
{
// A stored non-zero checksum means one was already computed, and a second call throws.
if (checksum != 0)
{
throw new CadException(string.Empty);
}
// Pads the stream to a byte boundary first, so any trailing partial byte is included in the bytes
// the CRC covers.
GetSource().PadToByte(false);
data = GetSource().GetBytes();
checksum = Crc16.ComputeCrc(initial, data);
return checksum;
}
///<summary>
///Gets temporary byte stream
///</summary>
public byte[] GetChecksumBytes()
{
return data;
}
}
