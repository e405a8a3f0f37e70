/*
 * Adapts NodeImporter to the INodeMerger interface for copying nodes from a source document into a
 * destination document. The two internal constructors either default the format mode to
 * UseDestinationStyles or leave the object map null. Both funnel into one private constructor,
 * which builds the ImportContext handed to the importer. Merge forwards only the node, the
 * import-as-new flag and the observer.
 */
using ZenbeMex;

/// <summary>
/// Used for importing a node from one document into another.
/// </summary>
internal sealed class NodeImporterAdapter : INodeMerger
{
    /// <summary>
    /// Created once per adapter, so every Merge call reuses the same context and the same object
    /// map.
    /// </summary>
    readonly NodeImporter mNodeImporter;

    /// <summary>
    /// Creates NodeImporterAdapter object.
    /// </summary>
    /// <param name="srcDoc">The source document.</param>
    /// <param name="dstDoc">The destination document.</param>
    /// <param name="objectMap">The map of imported objects.</param>
    internal NodeImporterAdapter(DocumentBase srcDoc, DocumentBase dstDoc, BidirectionalMap objectMap) : 
            this(srcDoc, dstDoc, ImportFormatMode.UseDestinationStyles, objectMap)
    {
    }

    /// <summary>
    /// Creates NodeImporterAdapter object.
    /// </summary>
    /// <param name="srcDoc">The source document.</param>
    /// <param name="dstDoc">The destination document.</param>
    /// <param name="importFormatMode">Format importing mode.</param>
    internal NodeImporterAdapter(DocumentBase srcDoc, DocumentBase dstDoc, ImportFormatMode importFormatMode) :
            this(srcDoc, dstDoc, importFormatMode, null)
    {
    }

    /// <summary>
    /// Creates NodeImporterAdapter object.
    /// </summary>
    /// <param name="srcDoc">The source document.</param>
    /// <param name="dstDoc">The destination document.</param>
    /// <param name="importFormatMode">Format importing mode.</param>
    /// <param name="objectMap">The map of imported objects.</param>
    private NodeImporterAdapter(DocumentBase srcDoc, DocumentBase dstDoc, ImportFormatMode importFormatMode, BidirectionalMap objectMap)
    {
        // The same two documents go to both the context and NodeImporter, and the fourth context
        // argument is always null here.
        var context = new ImportContext(srcDoc, dstDoc, importFormatMode, null, objectMap);
        mNodeImporter = new NodeImporter(srcDoc, dstDoc, context);
    }

    Node INodeMerger.Merge(Node targetNode, Node node, bool isImportAsNew, INodeObserver observer)
    {
        // targetNode is not passed on, so the result depends only on the node, the flag and the
        // observer.
        return mNodeImporter.ImportNodeCore(node, isImportAsNew, observer);
    }
}
