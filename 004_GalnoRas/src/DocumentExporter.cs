/*
 * Writes font data from the base class's context, mapping cache and index cache to a stream, using
 * a new DocumentWriter for each call. The overloads differ in which extra options object is passed
 * and whether the constructor flag is forwarded. The default mapping is applied in the
 * constructor, before any export.
 */
using System.IO;

#nullable disable

internal sealed class DocumentExporter : FontCacheBase
{
  private readonly bool optionFlag;

  public DocumentExporter(FontDescriptor2 font, bool flag)
    : base(font)
  {
    this.optionFlag = flag;
    this.ApplyDefaultMapping();
  }

  public override void __nacc46f53af39e67ba1f8574a(Stream stream)
  {
    DocumentWriter writer = new DocumentWriter();
    writer.brtu(this.GetContext(), this.GetMappingCache(), this.GetIndexCache(), stream, new ResourceArchive(), this.optionFlag);
  }

  public override void SaveToStream(Stream stream)
  {
    DocumentWriter writer = new DocumentWriter();
    writer.brtu(this.GetContext(), this.GetMappingCache(), this.GetIndexCache(), stream, new ExtendedOptions(), this.optionFlag);
  }

  public override void ExportToStream(Stream stream)
  {
    DocumentWriter writer = new DocumentWriter();
    writer.brtu(this.GetContext(), this.GetMappingCache(), this.GetIndexCache(), stream);
  }

  public override IntKeyDictionary<PageBufferHolder> __nacc46f53af39e67ba1f8574a(IProcessor processor)
  {
    DocumentWriter writer = new DocumentWriter();
    // Builds a set of page buffers keyed by integer from the context, the index cache and the
    // font's units-per-em.
    return writer.brtu(this.GetContext(), this.GetIndexCache(), this.GetContext().GetUnitsPerEm());
  }

  /// <summary>
  /// Returns the current size of the index cache whatever glyph is passed in.
  /// </summary>
  protected override int MapGlyphIndex(int glyph) => this.GetIndexCache().Count();

  public override bool IsReady() => false;
}
