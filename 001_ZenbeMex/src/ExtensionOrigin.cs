/// <summary>
/// Records whether an item was created by, linked to, or unrelated to a web extension.
/// </summary>
internal enum ExtensionOrigin
{
    None = 0,
    CreatedByWebExtension = 1,
    LinkedToWebExtension = 2,
}
