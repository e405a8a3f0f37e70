/// <summary>
/// Base for writers that fill a new scene state from the render state and store it in a slot.
/// </summary>
internal abstract class ProfileWriterBase : StrategyBase
{
    #region Methods

    /// <summary>
    /// Applies the item's attributes to the scene state.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="state">The scene state.</param>
    /// <param name="renderState">The render state.</param>
    protected abstract void ApplyProfileAttributes(HashKeyItem item, SceneState state, RenderState11 renderState);

    /// <summary>
    /// Creates the scene state and stores it under the item's key.
    /// </summary>
    /// <param name="header">The record.</param>
    /// <param name="renderState">The render state.</param>
    protected override void ApplyCore(PacketHeader3 header, RenderState11 renderState)
    {
        // The cast throws when the record is not a HashKeyItem.
        var item = (HashKeyItem)header;
        var state = new SceneState();
        state.SetPreferences(renderState.GetImage().GetPreferences());
        // The transforms are cloned so that later changes to the render state do not reach the
        // stored state.
        state.SetPrimaryMatrix(renderState.GetWorldTransform().Clone());
        state.SetSecondaryMatrix(renderState.GetUnitTransform().Clone());
        state.SetScaleFactor(renderState.GetScale());
        state.SetTransform(renderState.GetUnitType());
        // Subclasses run after the defaults are copied, so they can override them.
        ApplyProfileAttributes(item, state, renderState);
        // The style is always cleared, even when the subclass has set one.
        state.SetStyle(null);
        renderState.SetSlot((int)item.GetKey(), state);
    }
    #endregion
}
