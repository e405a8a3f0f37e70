/*
 * Encodes curve points in the single-prefix form: one zero byte for the point at infinity, 2 or 3
 * followed by x when compressed, or 4 followed by x and y. GetBytes allocates the result, while
 * WriteBytes fills a caller's buffer. GetSize adds the coordinate encoded lengths to the prefix
 * byte. Coordinates are normalized before encoding.
 */
using System;

internal abstract class PairNodeBase : TreeNode4
{
  protected internal PairNodeBase(CurveContext curve, IFieldElement x, IFieldElement y)
    : base(curve, x, y)
  {
  }

  protected internal PairNodeBase(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
    : base(curve, x, y, zs)
  {
  }

  public override byte[] GetBytes(bool compressed)
  {
    if (IsInfinity())
      return new byte[1];
    TreeNode4 normalized = Normalize();
    byte[] xBytes = normalized.GetXCoord().GetEncoded();
    if (compressed)
    {
      byte[] destinationArray = new byte[xBytes.Length + 1];
      // The prefix is 3 when the compression bit is set and 2 otherwise, which lets a decoder pick
      // y from x.
      destinationArray[0] = (byte) (normalized.GetCompressionBit() ? 3 : 2);
      Array.Copy((Array) xBytes, 0, (Array) destinationArray, 1, xBytes.Length);
      return destinationArray;
    }
    byte[] yBytes = normalized.GetYCoord().GetEncoded();
    byte[] encoded = new byte[xBytes.Length + yBytes.Length + 1];
    encoded[0] = (byte) 4;
    Array.Copy((Array) xBytes, 0, (Array) encoded, 1, xBytes.Length);
    Array.Copy((Array) yBytes, 0, (Array) encoded, xBytes.Length + 1, yBytes.Length);
    return encoded;
  }

  public override int GetSize(bool compressed)
  {
    // With 32-byte coordinates this gives 1, 33 or 65 for infinity, compressed and uncompressed.
    return IsInfinity() ? 1 : (compressed ? 1 + GetXCoord().GetEncodedLength() : 1 + GetXCoord().GetEncodedLength() + GetYCoord().GetEncodedLength());
  }

  /// <summary>
  /// The buffer needs GetSize(compressed) bytes free from offset.
  /// </summary>
  public override void WriteBytes(bool compressed, byte[] buffer, int offset)
  {
    if (IsInfinity())
    {
      buffer[offset] = (byte) 0;
    }
    else
    {
      TreeNode4 normalized = Normalize();
      IFieldElement xCoord = normalized.GetXCoord();
      IFieldElement yCoord = normalized.GetYCoord();
      if (compressed)
      {
        buffer[offset] = (byte) (normalized.GetCompressionBit() ? 3 : 2);
        xCoord.EncodeTo(buffer, offset + 1);
      }
      else
      {
        buffer[offset] = (byte) 4;
        xCoord.EncodeTo(buffer, offset + 1);
        yCoord.EncodeTo(buffer, offset + 1 + xCoord.GetEncodedLength());
      }
    }
  }

  public override TreeNode4 Accept(BigNumber2 factor)
  {
    // Scalar multiplication is delegated to the curve's multiplier.
    return GetCurve().GetMultiplier().Multiply(this, factor);
  }
}
