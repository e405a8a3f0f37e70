/*
 * Wraps another watermark applier: searches are passed straight to it, while the private helpers
 * add watermarks to word-processing parts themselves. AddWatermarkByPages sends sections and whole
 * content to WatermarkApplier4 and refuses headers and footers. AddWatermarkToPart sends each part
 * kind to its WordWatermarkWriter method and then updates the owning content, and
 * CreateShapeBuilder picks a builder from the watermark type and the stored load format.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using System;

internal sealed partial class WatermarkSearchDecorator :  IWatermarkApplier
{
  private readonly ZenbeMex.LoadFormat loadFormat;
  private readonly IWatermarkApplier inner;
  public WatermarkSearchDecorator(IWatermarkApplier applier, ZenbeMex.LoadFormat format)
  {
    inner = applier;
    loadFormat = format;
  }
  
  public PossibleWatermarkCollection SearchWatermarks(ContentPart part, SearchCriteria criteria)
  {
    return inner.SearchWatermarks(part, criteria);
  }
  
  private AddWatermarkResult AddWatermarkByPages(WatermarkShapeBuilder builder, Watermark watermark, ContentPart part, SettingsCollection settings)
  {
    // Headers and footers are rejected before the type dispatch, so they never reach
    // WatermarkApplier4.
    if (part is WordProcessingHeaderFooter){
      throw new InvalidOperationException("It is impossible to split header or footer by pages.");
    }
    AddWatermarkResult result;
    if (part is WordProcessingSection){
      var section = (WordProcessingSection)part;
      result = WatermarkApplier4.AddWatermark(builder, watermark, section, settings);
    }
    else if (part is WordProcessingContent){
      var content = (WordProcessingContent)part;
      result = WatermarkApplier4.AddWatermark(builder, watermark, content, settings);
    }
    else{
      throw new NotSupportedException("Content part is not supported: " + part);
    }
    return result;
  }

  private AddWatermarkResult AddWatermarkToPart(WatermarkShapeBuilder builder, Watermark watermark, ContentPart part, SettingsCollection settings)
  {
    AddWatermarkResult result;
    WordProcessingContent content;
    if (part is WordProcessingHeaderFooter){
      var headerFooter = (WordProcessingHeaderFooter)part;
      // The header or footer's content is cast up front; content of another type throws
      // InvalidCastException before any watermark is added.
      content = (WordProcessingContent)headerFooter.GetContent();
      result = WordWatermarkWriter.AddWatermarkToHeaderFooter(builder, watermark, headerFooter, settings);
    }
    else if (part is WordProcessingSection){
      var section = (WordProcessingSection)part;
      content = section.GetContent6();
      result = WordWatermarkWriter.AddWatermarkToSection(builder, watermark, section, settings);
    }
    else if (part is WordProcessingContent){
      content = (WordProcessingContent)part;
      result = WordWatermarkWriter.AddWatermarkToDocument(builder, watermark, content, settings);
    }
    else{
      throw new NotSupportedException("Content part is not supported: " + part);
    }
    // Runs once after whichever branch added the watermark, on the content that part belongs to;
    // an unsupported part throws before reaching it.
    WordWatermarkWriter.UpdateDocument(content, settings);
    return result;
  }
  private WatermarkShapeBuilder CreateShapeBuilder(Watermark watermark)
  {
    if (watermark is TextWatermark){
      // Only text watermarks depend on the load format: ODT gets its own text builder, and every
      // other format gets the default one.
      if (loadFormat == ZenbeMex.LoadFormat.Odt){
        return new OdtTextShapeBuilder();
      }
      return new TextAlignmentMapperBase();
    }
    if (watermark is ImageWatermark){
      return new WordImageEffectsApplier();
    }
    // Any watermark that is neither text nor image is refused.
    throw new NotSupportedException("Watermark of type " + watermark.GetType().Name + " is not supported.");
  }
}
