/// <summary>
/// Reads and writes a 16-bit value in a compact bit form, with a two-bit prefix choosing one of
/// three encodings: a plain byte, a byte offset by 496, or a full two-byte value.
/// </summary>
internal sealed class BitShortCodec : CadObjectBase2 {
public short ReadCompressedShort() {
short value = 0;
bool firstBit = bmul[bmum++];
bool secondBit = bmul[bmum++];
// Prefix 00 means a single byte holding 0..255.
if (!firstBit && !secondBit) {
value = ByteConverter.ReadByteFromBits(bmul, GetOffset());
bmum += 8L;
} else if (!firstBit) {
value = ByteConverter.ReadByteFromBits(bmul, GetOffset());
value += 496;
bmum += 8L;
} else {
int count = 2;
byte[] bytes = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), count);
bmum += count * 8;
value = ByteConverter.ReadInt16At(bytes, 0);
}
return value;
}

public void WriteCompressedShort(short value) {
BitBuffer bits;
if (value >= 0 && value <= 255) {
bmun.WriteBit(false);
bmun.WriteBit(false);
bits = ByteConverter.ToBitVector((byte)value);
GetOwner().AppendBits(bits);
return;
}
BitBuffer offsetBits;
// 500 fails the first test, and 500 - 496 = 4 fits a byte, so it is written as 01 followed by byte
// 4.
if (value - 496 >= 0 && value - 496 <= 255) {
bmun.WriteBit(false);
bmun.WriteBit(true);
offsetBits = ByteConverter.ToBitVector((byte)(value - 496));
GetOwner().AppendBits(offsetBits);
return;
}
// Negative values and values in 256..495 or above 751 take the two-byte form.
bmun.WriteBit(true);
bmun.WriteBit(false);
BitBuffer fullBits = ByteConverter.ToBitVector(ByteConverter.ConvertInt16ToBytes(value));
GetOwner().AppendBits(fullBits);
}
}
