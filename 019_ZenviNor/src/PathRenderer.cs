/// <summary>
/// Calls the base axtk once per index below the record's flags value, with the shared layout,
/// owner, scale, rotation and that index's item.
/// </summary>
internal sealed class PathRenderer : ContextOwnerBase {
    public override void Draw(FileCacheKey fileCacheKey, DeviceContext deviceContext) {
        LayoutState2 layoutState = (LayoutState2)fileCacheKey;
        for (uint num = 0u; num < layoutState.GetFlags(); num++) {
            base.axtk(layoutState.GetLayout(), layoutState.GetOwner(), layoutState.GetScale(), layoutState.GetRotation(), layoutState.GetItems()[(int)num], deviceContext);
        }
    }
}
