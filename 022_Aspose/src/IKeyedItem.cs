/*
 * Keyed object that also returns its graphics settings handler.
 */
using Aspose.PSD;

internal interface IKeyedItem : IKeyedObject {
    IGraphicsSettings GetHandler();
}
