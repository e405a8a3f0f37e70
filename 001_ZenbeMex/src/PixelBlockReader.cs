/// <summary>
/// Collects data from source.autz into one buffer per frame block until auti units are filled, then
/// hands the buffers to source.auua.dwsg and moves on, for up to autj block rows. blockRow, filled
/// and steppedBack persist between calls, so Fill can stop early and resume.
/// </summary>
internal sealed class PixelBlockReader
{
    private FrameSource source;
    private int blockRow;
    private int filled;
    private bool steppedBack;
    private byte[][][] blocks;

    public PixelBlockReader(FrameSource d)
    {
        blocks = new byte[10][][];
        this.source = d;
        for (int i = 0; i < d.ausa; i++)
        {
            FrameBlock block = d.auvo()[i];
            // Each buffer's size is the block's ckmv() and ckmr() scaled by ckmc and ckmd.
            this.blocks[i] = BlockAllocator.bnns(block.ckmv() * block.ckmc, block.ckmr() * block.ckmd);
        }
    }

    public void Reset(ResetFlag d)
    {
        if (this.source.ausm)
        {
            return;
        }
        this.blockRow = 0;
        this.filled = 0;
        this.steppedBack = false;
        if (d != ResetFlag.None)
        {
            this.source.bnnn(DecodeFlag.Restart);
        }
    }

    public void Fill(byte[][] d, ref int e, int x)
    {
        while (this.blockRow < this.source.autj)
        {
            if (this.filled < this.source.auti)
            {
                this.source.autz.dbpp(d, ref e, x, this.blocks, ref this.filled, this.source.auti);
            }
            if (this.filled != this.source.auti)
            {
                break;
            }
            if (!this.source.auua.dwsg(this.blocks))
            {
                // A refusal from dwsg moves e back once only, and a later success restores it, so
                // repeated refusals never shift e further.
                if (!this.steppedBack)
                {
                    e--;
                    this.steppedBack = true;
                }
                break;
            }
            if (this.steppedBack)
            {
                e++;
                this.steppedBack = false;
            }
            this.filled = 0;
            this.blockRow++;
        }
    }
}
