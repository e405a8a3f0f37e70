/*
 * Overrides two DimStyleSymbolTable hooks: one calls ReadCount, the other ignores its writer and
 * calls an inherited reader method with zero.
 */
#pragma warning disable 1591

internal sealed class SceneProcessor : DimStyleSymbolTable
{
    protected override void WriteExtraBefore()
    {
        ReadCount();
    }

    protected override void ReadExtra(BitWriter5 writer)
    {
        reader.__nc4400a5a91cc52a891dc203c(0L);
    }
}
