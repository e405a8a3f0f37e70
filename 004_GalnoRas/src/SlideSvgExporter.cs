/// <summary>
/// Renders one slide of a presentation to SVG with Aspose.Slides and returns it as an SvgImage
/// named "Slide" plus the index. ExportSlideSvg loads the presentation from a stream with the given
/// password, disposes it afterwards and restores the stream position.
/// ExportSlideSvgFromPresentation works on an open presentation that the caller keeps and disposes.
/// Both write the SVG into a MemoryStream and rewind it to zero, so the image reads from the start.
/// </summary>
internal static class SlideSvgExporter
{
    internal static GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage ExportSlideSvg(System.IO.Stream stream, string password, int slideIndex)
    {
      long originalPosition = stream.Position;
      Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions(Aspose.Slides.LoadFormat.Auto);
      loadOptions.Password = password;
      PresentationLoader4.OpenPresentation(loadOptions, true, string.Empty);
      try
      {
        Aspose.Slides.Presentation presentation = new Aspose.Slides.Presentation(stream, loadOptions);
        try
        {
          int count = presentation.Slides.Count;
          // Only indices at or above the slide count are rejected here; with 3 slides, index 3
          // throws ArgumentOutOfRangeException and the message shows 3.
          if (slideIndex >= count)
          {
            throw new System.ArgumentOutOfRangeException("slideIndex", slideIndex, string.Format("Slide index cannot exceed the number of slides in this presentation ({0})", count));
          }
          Aspose.Slides.Export.SVGOptions svgOptions = new Aspose.Slides.Export.SVGOptions();
          // The memory stream is passed to the returned image rather than disposed here.
          System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
          presentation.Slides[slideIndex].WriteAsSvg((System.IO.Stream)memoryStream, (Aspose.Slides.Export.ISVGOptions)svgOptions);
          memoryStream.Position = 0L;
          return new GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage(string.Format("Slide{0}.svg", slideIndex), (System.IO.Stream)memoryStream);
        }
        finally
        {
          ((System.IDisposable)presentation).Dispose();
        }
      }
      finally
      {
        // This runs in finally, so it also applies after a throw. The position is reset only when
        // it moved and the stream can seek.
        if (stream.Position != originalPosition && stream.CanSeek)
        {
          stream.Position = originalPosition;
        }
      }
    }

    internal static GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage ExportSlideSvgFromPresentation(Aspose.Slides.Presentation presentation, int slideIndex)
    {
      int count = presentation.Slides.Count;
      // Same upper-bound check as the stream overload; the presentation itself is not disposed
      // here.
      if (slideIndex >= count)
      {
        throw new System.ArgumentOutOfRangeException("slideIndex", slideIndex, string.Format("Slide index cannot exceed the number of slides in this presentation ({0})", count));
      }
      Aspose.Slides.Export.SVGOptions svgOptions = new Aspose.Slides.Export.SVGOptions();
      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
      presentation.Slides[slideIndex].WriteAsSvg((System.IO.Stream)memoryStream, (Aspose.Slides.Export.ISVGOptions)svgOptions);
      memoryStream.Position = 0L;
      return new GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage(string.Format("Slide{0}.svg", slideIndex), (System.IO.Stream)memoryStream);
    }
}
