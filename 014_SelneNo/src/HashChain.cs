/*
 * Builds a chain of WaveletTransform3 levels over a 2-D integer array and later folds it back into
 * one array. Each new level transforms one named band of the level below and links to it through
 * NextLevel; Resolve reconstructs from the top down, writing each result into that band of the
 * next lower level before reconstructing it.
 */
using SelneNo.CoreExceptions;
internal sealed class HashChain
{
    private WaveletTransform3 topLevel;
    private string bandName = StringTable.GetString(1522830615);
    internal HashChain(int[,] data, int levels, string bandName = "")
    {
        this.bandName = ((bandName != string.Empty) ? bandName : this.bandName);
        WaveletTransform3 level = new WaveletTransform3(data);
        // With levels = 2 the chain is data, its band, then that band's band; levels = 0 leaves
        // the single transform of data on top.
        for (int i = 0; i < levels; i++)
        {
            level = new WaveletTransform3(level.GetBand(this.bandName))
            {
                NextLevel = level
            };
        }
        this.topLevel = level;
    }
    internal int[,] GetFirstBlock()
    {
        return this.topLevel.GetBand(StringTable.GetString(1522772947));
    }
    internal int[,] GetSecondBlock()
    {
        return this.topLevel.GetBand(StringTable.GetString(1522772954));
    }
    internal int[,] Resolve()
    {
        return this.CollapseLevels(this.topLevel).Reconstruct();
    }
    private WaveletTransform3 CollapseLevels(WaveletTransform3 level)
    {
        if (level == null)
        {
            throw new DigitalSignatureException(StringTable.GetString(1522772481));
        }
        if (level.NextLevel != null)
        {
            int[,] array = level.Reconstruct();
            level.NextLevel.SetBand(array, this.bandName);
            level = this.CollapseLevels(level.NextLevel);
        }
        return level;
    }
}
