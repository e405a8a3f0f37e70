/// <summary>
/// Picks one IShortWriter per requested component by comparing that component's NibblesHigh and
/// NibblesLow with the frame's GetOriginX and GetRowStride. When both match, it picks
/// EmptyShortArrayHandler. When the frame's first value is twice the component's and the second
/// matches, it picks AveragingFilter. When both frame values are twice the component's, it picks
/// WaveletTransform2, and any other ratio throws JpegException. For frame values 2 and 2, a
/// component with 1 and 1 takes the third branch. GetDecoder returns the handler at the same
/// position as in componentIndexes.
/// </summary>
internal sealed class ComponentDecoders
{
    private readonly IShortWriter[] decoders;
    public ComponentDecoders(int[] componentIndexes, PixelInfo info)
    {
        int originX = info.GetOriginX();
        int rowStride = info.GetRowStride();
        this.decoders = new IShortWriter[componentIndexes.Length];
        for (int i = 0; i < componentIndexes.Length; i++)
        {
            NibbleRecord component = info.GetChannels()[componentIndexes[i]];
            if (component.NibblesHigh() == originX && component.NibblesLow() == rowStride)
            {
                this.decoders[i] = new EmptyShortArrayHandler();
            }
            else if (component.NibblesHigh() * 2 == originX && component.NibblesLow() == rowStride)
            {
                this.decoders[i] = new AveragingFilter();
            }
            else if (component.NibblesHigh() * 2 == originX && component.NibblesLow() * 2 == rowStride)
            {
                this.decoders[i] = new WaveletTransform2();
            }
            else
            {
                throw new SelneNo.CoreExceptions.ImageFormats.JpegException(StringTable.GetString(1522707620), new System.NotSupportedException(StringTable.GetString(1522707610)));
            }
        }
    }
    public IShortWriter GetDecoder(int index)
    {
        return this.decoders[index];
    }
}
