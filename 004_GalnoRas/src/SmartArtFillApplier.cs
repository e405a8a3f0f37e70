/// <summary>
/// Applies this element's fill to a SmartArt shape and hides its outline by setting the line fill
/// to none; when the element's first child is an ElementNode4, text is formatted by
/// TextFrameFormatter with the parent node's text frame. Components that aren't SmartArt shapes are
/// left alone.
/// </summary>
internal sealed class SmartArtFillApplier: SmartArtShapeBase, IComponentBinder 
{
    public void Apply(global::Aspose.Slides.ISlideComponent component, global::Aspose.Slides.ITextFrame textFrame = null)
    {
        var smartArtShape = component as global::Aspose.Slides.SmartArt.ISmartArtShape;
        if (smartArtShape == null)
        {
            return;
        }

        FillApplier.ApplyFill (smartArtShape.FillFormat, this);
        // Hide standard line
        smartArtShape.LineFormat.FillFormat.FillType = global::Aspose.Slides.FillType.NoFill;

        // Process nodes
        var documentNodes = this.GetElement ().FirstChildElement () as ElementNode4;
        if (documentNodes != null)
        {
            new TextFrameFormatter(this, documentNodes).Apply (smartArtShape, this.GetParent2 ().GetNode2 ().TextFrame);
        }
    }
}
