internal sealed partial class ResourceRegistry
{
    private NamedResourceGroup resourceGroup;

    private PathSource pathSource;

    private readonly System.Collections.Generic.Dictionary<string, ReaderBase2> readers;

    private readonly System.Collections.Generic.Dictionary<string, MatrixValue> matrices;

    private readonly System.Collections.Generic.Dictionary<string, dzo> items;

    private readonly System.Collections.Generic.Dictionary<string, LayerRenderContext> renderContexts;

    private readonly System.Collections.Generic.Dictionary<string, LayerCollection> layerCollections;

    /// <summary>
    /// A keyed lookup of ProfileHint values, separate from the hints array and created empty in the
    /// constructor.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, ProfileHint> profileHints;

    private ProfileHint[] hints;

    /// <summary>
    /// All six dictionaries exist before qxi, qxh, aezm, qxj and qxk run, so those calls can fill
    /// them in that order. The hints field is set only after them, so among these calls only qxl
    /// sees hintArray through it; moving the assignment changes what the earlier calls see.
    /// </summary>
    public ResourceRegistry(NamedResourceGroup group, PathSource source, ProfileHint[] hintArray)
    {
        this.resourceGroup = group;
        this.pathSource = source;
        this.readers = new System.Collections.Generic.Dictionary<string, ReaderBase2>();
        this.matrices = new System.Collections.Generic.Dictionary<string, MatrixValue>();
        this.items = new System.Collections.Generic.Dictionary<string, dzo>();
        this.renderContexts = new System.Collections.Generic.Dictionary<string, LayerRenderContext>();
        this.layerCollections = new System.Collections.Generic.Dictionary<string, LayerCollection>();
        this.profileHints = new System.Collections.Generic.Dictionary<string, ProfileHint>();
        this.qxi();
        this.qxh();
        this.aezm();
        this.qxj();
        this.qxk();
        this.hints = hintArray;
        this.qxl();
    }
}
