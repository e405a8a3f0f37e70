/// <summary>
/// Entity with enabled, visible, tag and property settings.
/// </summary>
internal interface IConfigurableEntity : IEntityBase
{
    /// <summary>
    /// Enabled and visible are separate flags, so an entity can be enabled yet hidden.
    /// </summary>
    bool IsEnabled();

    void SetEnabled(bool enabled);

    bool IsVisible();

    void SetVisible(bool visible);

    object GetTag();

    void SetTag(object tag);

    /// <summary>
    /// Returns a property holder rather than a copy-free guarantee; treat it as owned by the
    /// entity.
    /// </summary>
    OwnerRef2 GetProperties();
}

/// <summary>
/// Item with a label.
/// </summary>
internal interface INamedItem2
{
    /// <summary>
    /// Gets the label.
    /// </summary>
    string GetLabel();

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="label">The label.</param>
    void SetLabel(string label);
}
