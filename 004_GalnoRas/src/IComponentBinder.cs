/// <summary>
/// Takes an Aspose.Slides slide component and a text frame together in one Apply call.
/// </summary>
internal interface IComponentBinder
{
    void Apply(Aspose.Slides.ISlideComponent p0, Aspose.Slides.ITextFrame p1);
}
