/*
 * Applies a slide component by adding this wrapper as a shape through ShapeWrapperBase.AddShape.
 */
using Aspose.Slides;

internal sealed class SlideComponentBinder : ShapeWrapperBase, IComponentBinder
{
    public void Apply(ISlideComponent slideComponent, ITextFrame textFrame = null)
    {
        var textShape = ShapeWrapperBase.AddShape(this);
    }
}
