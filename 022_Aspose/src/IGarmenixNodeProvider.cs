/*
 * Returns a single GarmenixNode through GetNode.
 */
using Aspose.Rendering;

internal interface IGarmenixNodeProvider {
    GarmenixNode GetNode();
}
