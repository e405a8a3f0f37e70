/*
 * Abstract sample-format description whose public fields hold channels, precision, rank, scale,
 * bounds and signedness, while subclasses supply the kind code and get or set the value.
 * BitsForCode and ToString recognise only kind codes 0, 1, 3 and 4.
 */
using System;

#nullable disable
internal abstract class SampleFormatDescriptor
{
  public int Channels;
  public int Precision;
  public int Rank;
  public int Scale;
  public int LowerBound;
  public int UpperBound;
  public bool IsSigned;

  public abstract int GetKind();

  public abstract object GetValue();

  public abstract void SetValue(object value);

  protected SampleFormatDescriptor()
  {
  }

  /// <summary>
  /// Code 2 or any other unlisted code throws ArgumentException, so callers must pass one of the
  /// four handled codes.
  /// </summary>
  public static int BitsForCode(int code)
  {
    switch (code)
    {
      case 0:
        return 8;
      case 1:
        return 16;
      case 3:
      case 4:
        return 32;
      default:
        throw new ArgumentException();
    }
  }

  public override string ToString()
  {
    // Stays empty for any other kind, so the text then ends without a kind name.
    string kindName = string.Empty;
    switch (this.GetKind())
    {
      case 0:
        kindName = StringTable.cgza(1247532675);
        break;
      case 1:
        kindName = StringTable.cgza(1247532663);
        break;
      case 3:
        kindName = StringTable.cgza(1247532643);
        break;
      case 4:
        kindName = StringTable.cgza(1247532637);
        break;
    }
    return StringTable.cgza(1247532617) + this.Channels.ToString() + StringTable.cgza(1247030383) + this.Precision.ToString() + StringTable.cgza(1247532598) + this.Rank.ToString() + StringTable.cgza(1247532582) + this.Scale.ToString() + StringTable.cgza(1247532566) + this.IsSigned.ToString() + StringTable.cgza(1247532537) + this.LowerBound.ToString() + StringTable.cgza(1247532521) + this.UpperBound.ToString() + StringTable.cgza(1247532506) + kindName;
  }
}
