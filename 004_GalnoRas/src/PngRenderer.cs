/*
 * Renders the requested pages as PNG: view options from the builder get the PNG format and page
 * numbers, then the builder's document saves itself to the output stream.
 */
using GalnoRas.Viewer.Drawing;
using System.IO;

internal sealed class PngRenderer : ImageExporterBase
{
  private readonly ViewInfoBuilder2 builder;
  private ViewInfoBuilder2 GetBuilder()
  {
    return builder;
  }
  
  protected internal override void Render(int[] pageNumbers, Stream output)
  {
    var options = CreateOptions(pageNumbers);
    GetBuilder().GetDocument().Save(output, options);
  }

  private RenderOptions2 CreateOptions(int[] pageNumbers)
  {
    var options = GetBuilder().BuildViewOptions();
    options.ImageFormat(Image2DFormat.Png);
    options.PageNumbers(pageNumbers);
    return options;
  }
}
