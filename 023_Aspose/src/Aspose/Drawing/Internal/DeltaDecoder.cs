/*
 * Expands a packed delta stream into big-endian 16-bit values. A count read first sizes the output
 * at two bytes per value. Each value is then read as a one- to three-byte delta code and added to
 * a running total.
 */
namespace Aspose.Drawing.Internal;

internal sealed class DeltaDecoder
{
  public DeltaDecoder()
  {
  }

  public static byte[] DecodeDeltas(byte[] data)
  {
    ByteCursor2 cursor = new ByteCursor2(data);
    byte[] result = new byte[cursor.ReadCount() * 2];
    short previous = 0;
    for (int index = 0; index < result.Length; index += 2)
    {
      short value;
      byte code = cursor.ReadByte();
      // Codes below 238 are the delta itself, from 0 to 237.
      if (code < (byte) 238)
      {
        value = code;
      }
      else if (code >= (byte) 248 && code <= (byte) 255)
      {
        value = cursor.ReadByte();
        // The delta is the next byte plus (code - 247) * 238. For example, code 248 followed by
        // byte 10 gives 10 + 238 = 248.
        value = (short) ((int) value + ((int) code - 248 + 1) * 238);
      }
      else if (code >= (byte) 239 && code <= (byte) 247)
      {
        value = cursor.ReadByte();
        // The delta is negative: the next byte plus (code - 239) * 238. For example, code 239
        // followed by byte 5 gives -5.
        value = (short) -((int) value + ((int) code - 239) * 238);
      }
      else
      {
        // Only code 238 reaches here, and it takes a full 16-bit delta.
        value = cursor.ReadInt16();
      }
      // Sums wrap in short arithmetic. For example, deltas 5, 248 and -3 give 5, 253 and 250,
      // written as 00 05 00 FD 00 FA.
      value += previous;
      previous = value;
      result[index] = (byte) ((int) value >> 8);
      result[index + 1] = (byte) value;
    }
    return result;
  }
}
