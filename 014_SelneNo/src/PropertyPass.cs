/*
 * Scans bytes with four child nodes and collects what they produce into a ResourceHolder2. The
 * constructor registers the children, each created with this pass as its parent, together with one
 * primary and one secondary byte pattern. ReadHeader starts a scan where a pattern matches at
 * offset 0. Handle then turns each child's result into an entry in Content's resource list, and
 * ResetState replaces Content with a fresh holder and clears Payload.
 */
using System.Text;

internal sealed class PropertyPass : ExceptionWrappingBase
{
    private byte[] payload;
    private ResourceHolder2 content;
    public PropertyPass(CodecOptions options)
        : base(options, null)
    {
        SetChildren(new BytePatternNode[]
        {
            new MetadataScanner(options, this),
            new SceneState(options, this),
            new ChildCollectingNode(options, this),
            new PipelineCodec(options, this)
        });
        secondaryPatterns = new[] {Encoding.ASCII.GetBytes(StringTable.GetString(1522880055))};
        primaryPatterns = new[] {Encoding.ASCII.GetBytes(StringTable.GetString(1522880044))};
    }
    public byte[] Payload()
    {
        return payload;
    }
    public void Payload(byte[] value)
    {
        payload = value;
    }
    public ResourceHolder2 Content()
    {
        return content;
    }
    public void Content(ResourceHolder2 value)
    {
        content = value;
    }
    public void ReadHeader()
    {
        byte[] pattern;
        int offset;
        // Nothing is scanned when no pattern matches at offset 0, and the end position returned by
        // Scan is not used.
        if (TryMatchAt(0, out pattern, out offset))
        {
            int end;
            base.Scan(offset, out end);
        }
    }
    public override void ResetState()
    {
        Content(new ResourceHolder2());
        Payload(null);
        base.ResetState();
    }
    protected override void AdvanceCounter(int count)
    {
        base.AdvanceCounter(count);
    }
    /// <summary>
    /// Dispatches on the node's runtime type. PipelineCodec adds its context directly.
    /// MetadataScanner and ChildCollectingNode each add one labelled ValueHolder3 with
    /// CompressionMode4.Long, and SceneState adds two, layer then style. Any other node adds
    /// nothing, and every node still reaches base.Handle.
    /// </summary>
    public override void Handle(object node)
    {
        var codec = node as PipelineCodec;
        if (codec != null)
        {
            Content().GetResource().Add(codec.GetContext());
        }
        else
        {
            var scanner = node as MetadataScanner;
            if (scanner != null)
            {
                var stringData = new ValueHolder3();
                stringData.SetLabel(StringTable.GetString(1522880027));
                stringData.SetPayload(scanner.GetState());
                stringData.SetSource(CompressionMode4.Long);
                Content().GetResource().Add(stringData);
            }
            else
            {
                var collector = node as ChildCollectingNode;
                if (collector != null)
                {
                    var flags = new ValueHolder3();
                    flags.SetLabel(StringTable.GetString(1522880240));
                    flags.SetPayload(collector.GetEntryCollection());
                    flags.SetSource(CompressionMode4.Long);
                    Content().GetResource().Add(flags);
                }
                else
                {
                    var scene = node as SceneState;
                    if (scene != null)
                    {
                        var holder = new ValueHolder3();
                        holder.SetLabel(StringTable.GetString(1522880238));
                        holder.SetPayload(scene.GetLayer());
                        holder.SetSource(CompressionMode4.Long);
                        Content().GetResource().Add(holder);
                        holder = new ValueHolder3();
                        holder.SetLabel(StringTable.GetString(1522880197));
                        holder.SetPayload(scene.GetStyle());
                        holder.SetSource(CompressionMode4.Long);
                        Content().GetResource().Add(holder);
                    }
                }
            }
        }
        base.Handle(node);
    }
}
