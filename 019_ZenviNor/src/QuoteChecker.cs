/// <summary>
/// Extractor that accepts only ByteMatchingReader sources and hands range matching back to the
/// reader with itself as matcher; it recognizes byte 34, the ASCII double quote, and wraps matched
/// bytes in a DefaultCategoryProvider; other sources yield null and false.
/// </summary>
internal sealed class QuoteChecker : ExtractorBase
{
  private readonly byte quoteChar = 34;

  public override bool TryExtract(IHasFlag source, out DataChunk3 result)
  {
    ByteMatchingReader matcher = source as ByteMatchingReader;
    if (matcher == null)
    {
      result = null;
      return false;
    }
    return matcher.TryMatchRange(this, out result);
  }

  internal bool IsQuote(byte value) => value == this.quoteChar;

  internal DataChunk3 CreateReader(long position, byte[] data) => new DefaultCategoryProvider(position, data);
}
