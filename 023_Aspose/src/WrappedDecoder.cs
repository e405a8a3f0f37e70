/*
 * Forwards block processing to the ISetMember that InitializeCore stores in v, so ProcessBlocks
 * needs InitializeCore to have run first. InitializeCore builds a LongSet and stores the view
 * returned by its CreateView.
 */
using System;

internal class WrappedDecoder : ProcessingStepBase, bM, ImageBlock, IDisposable, IRegionMapper, Finalizer, BitCursor, IWriter3
{
    public WrappedDecoder(PixelEditor editor, int width, int height)
        : base(editor, width, height)
    {
    }

    public void ProcessBlocks(ImageRegion region, long[] values)
    {
        (this.v as ISetMember).ProcessBlocks(region, values);
    }

    /// <summary>
    /// The source and target extents are ignored; only region and values are forwarded.
    /// </summary>
    public void ProcessBlocksWithContext(ImageRegion region, long[] values, Extent source, Extent target)
    {
        ProcessBlocks(region, values);
    }

    protected override void InitializeCore(PixelEditor editor, int width, int height, ColorPalette3 palette)
    {
        ISetMember setMember = null;
        try
        {
            setMember = new LongSet(width, height, palette, editor.nbd());
            setMember = (ISetMember)((LongSet)setMember).CreateView(editor);
            this.v = setMember;
        }
        catch
        {
            // If construction or CreateView throws, the LongSet built so far is disposed when it
            // implements IDisposable, and the exception is rethrown.
            if (setMember is IDisposable)
            {
                ((IDisposable)setMember).Dispose();
            }
            throw;
        }
    }
}
