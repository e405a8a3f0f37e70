/*
 * Draws an entity by treating the cache key as a LayoutStateWithItem and passing its layout,
 * owner, scale, rotation and item to DrawItem.
 */
using System;

internal sealed class EntityWriter2 : ContextOwnerBase
{
    public override void WriteEntity(FileCacheKey key, DeviceContext context)
    {
        LayoutStateWithItem state = (LayoutStateWithItem)(Object)key;
        DrawItem(state.GetLayout(), state.GetOwner(), state.GetScale(), state.GetRotation(), state.GetItem(), context);
    }
}
