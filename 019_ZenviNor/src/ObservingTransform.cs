/// <summary>
/// Wraps another ColorTableFilterBase so that its per-pixel output is run through a BufferTransform
/// afterwards. CreateTransformer asks the inner filter for its result and, when there is one, wraps
/// it in an ObservingNode. That node forwards each call and then transforms the same buffer range.
/// </summary>
internal sealed class ObservingTransform : ColorTableFilterBase
{
    private ColorTableFilterBase inner;

    private BufferTransform transform;

    public ObservingTransform(ColorTableFilterBase inner, BufferTransform transform) : base(null)
    {
        this.inner = inner;
        this.transform = transform;
    }

    protected override ColorTableFilterBase.ColorTableFilterResult CreateTransformer(ColorTableFilterBase.ColorTableFilterInput input)
    {
        ColorTableFilterBase.ColorTableFilterResult innerResult = this.inner.cqwi(input);
        bool isMissing = innerResult == null;
        ColorTableFilterBase.ColorTableFilterResult result;
        if (isMissing)
        {
            result = null;
        }
        else
        {
            result = new ObservingTransform.ObservingNode(this, innerResult, input);
        }
        return result;
    }

    internal sealed class ObservingNode : ColorTableFilterBase.ColorTableFilterResult
    {
        private ColorTableFilterBase.ColorTableFilterResult inner;

        public ObservingNode(ObservingTransform owner, ColorTableFilterBase.ColorTableFilterResult inner, ColorTableFilterBase.ColorTableFilterInput input) : base(owner, input)
        {
            this.inner = inner;
        }

        public override ColorOutput GetFlags()
        {
            // Passes the inner flags through with the lowest bit cleared by & -2.
            return (ColorOutput)((int)this.inner.GetFlags() & -2);
        }

        public override void __n96f148ed3b43329cdde03ed2(int x, int y, int[] pixels, int offset, int count)
        {
            // The inner node fills the range first, so TransformBuffer works on its finished
            // values in place; the transform is taken from the cqwo object cast to
            // ObservingTransform.
            this.inner.__n96f148ed3b43329cdde03ed2(x, y, pixels, offset, count);
            (this.cqwo() as ObservingTransform).transform.TransformBuffer(pixels, offset, count);
        }
    }
}
