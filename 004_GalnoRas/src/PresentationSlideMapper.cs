using GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Converts presentation slides into <see cref="PresentationSlide"/> objects.
/// </summary>
internal sealed class PresentationSlideMapper
{
/// <summary>
/// Copies only the name, number and id. A null slide throws NullReferenceException at the first
/// read.
/// </summary>
public PresentationSlide ToPresentationSlide(Aspose.Slides.ISlide aposeSlide)
{
  var to = new PresentationSlide();
  to.SetName(aposeSlide.Name);
  to.SetNumber(aposeSlide.SlideNumber);
  to.SetSlideId(aposeSlide.SlideId);
  return to;
}
}
