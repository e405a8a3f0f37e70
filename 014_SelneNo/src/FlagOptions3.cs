/// <summary>
/// Encoding options that pass names through StringHelper.ToSnakeCase. The constructors set name
/// escaping, quoting when needed and, optionally, value escaping.
/// </summary>
internal sealed class FlagOptions3 : EncodingOptionsBase
{
  [ByteValueAttribute(1)]
  protected override string ApplyEncoding(string a) => StringHelper.ToSnakeCase(a);

  public FlagOptions3(bool a, bool b)
  {
    this.SetEscapeNames(a);
    this.SetQuoteWhenNeeded(b);
  }

  public FlagOptions3(bool a, bool b, bool c)
    : this(a, b)
  {
    this.SetEscapeValues(c);
  }

  public FlagOptions3()
  {
  }
}
