/// <summary>
/// Index state whose status is always Updating. Copy returns a new instance because it holds no
/// fields.
/// </summary>
internal sealed class UpdatingIndexState : IndexOperation
{
    [System.Runtime.CompilerServices.SpecialName]
    public override GalnoRas.Search.Common.IndexStatus GetStatus()
    {
        return GalnoRas.Search.Common.IndexStatus.Updating;
    }

    public override IndexOperation Copy()
    {
        return new UpdatingIndexState();
    }
}
