/// <summary>
/// Works only with EncodingSettings2 elements. In clip-only mode it sets the render state's clip
/// rectangle from four settings values. Otherwise it passes the options, an integer rectangle, a
/// position vector, a size and the source to the brush's bfck.
/// </summary>
sealed class RectangleShapeWriter : ProcessorBase2 {
    public override void Process(Element5 element, bool clipOnly, IRenderState state) {
        EncodingSettings2 settings = (object)element as EncodingSettings2;
        // Any other element type throws an ArgumentException whose message names both the
        // processor type and the element type.
        if (settings == null) {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        if (clipOnly) {
            state.SetClipBounds(new ZenviNor.Rectangle(new ZenviNor.Point((int)settings.GetQuality(), (int)settings.GetChannels()), new ZenviNor.Size((int)settings.GetPadding(), (int)settings.GetOffset())));
            return;
        }

        // Quality and channels go into the vector without casting, while padding and offset are
        // cast to int before they become a SizeF.
        state.GetBrush().bfck(settings.GetOptions(), new IntRectangle((int)settings.GetStride(), (int)settings.GetDepth(), (int)settings.GetHeight(), (int)settings.GetWidth()), PointExtensions.ToVector(new ZenviNor.PointF(settings.GetQuality(), settings.GetChannels())), SizeConverter.ToSizeF(new ZenviNor.Size((int)settings.GetPadding(), (int)settings.GetOffset())), settings.GetSource());
    }
}
