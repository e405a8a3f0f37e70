/// <summary>
/// None = 0, so an unset value reads as "cannot be detected" rather than as either link state.
/// </summary>
internal enum WebExtensionLink
{
    /// <summary>
    /// Represents the state of shape when it cannot be detected whether shape was created by any web extensions or not.
    /// </summary>
    None,

    /// <summary>
    /// Represents the state of shape when shape was created by web extensions.
    /// </summary>
    CreatedByWebExtension,

    /// <summary>
    /// Represents the state of shape when shape was linked to web extensions.
    /// </summary>
    LinkedToWebExtension,
}
