/*
 * Exposes typed properties from the base class. Each getter looks up a fixed numeric key through
 * ecnj and casts the result, and GetReader returns the ChartFormatOptions built from the same
 * session.
 */
#nullable disable
internal sealed class PropertyReader : syq
{
  private readonly ChartFormatOptions formatOptions;

  public PropertyReader(Session2 session)
    : base(session)
  {
    this.formatOptions = new ChartFormatOptions(session);
  }

  internal bool GetFlag() => (bool) this.ecnj((vat) 32 /*0x20*/);

  internal int GetCount() => (int) this.ecnj((vat) 40);

  internal nkm GetKind() => (nkm) this.ecnj((vat) 48);

  internal double GetRatio() => (double) this.ecnj((vat) 52);

  internal MarkerShape GetMode() => (MarkerShape) this.ecnj((vat) 53);

  internal jxu GetStyle() => (jxu) this.ecnj((vat) 54);

  internal double GetWeight() => (double) this.ecnj((vat) 55);

  internal double GetOffset() => (double) this.ecnj((vat) 66);

  internal ChartFormatOptions GetReader() => this.formatOptions;
}
