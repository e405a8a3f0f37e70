/*
 * Records whether an item was created by a web extension, linked to one, or neither.
 */
namespace ZenbeMex
{
    internal enum WebExtensionCreatedWith
    {
        None = 0,

        CreatedByWebExtension = 1,

        LinkedToWebExtension = 2,
    }
}
