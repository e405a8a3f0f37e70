/*
 * Configures a byte-pattern scanner for markup tags with one TextCollector child. Handle wraps
 * each collector's text in a ValueHolder3, appends it to the list held by state, then passes the
 * item on. state starts null, so ResetState or SetState must run before a collector reaches
 * Handle.
 */
using System.Text;

/// <summary>
/// Collects the text found inside the matched elements.
/// </summary>
internal sealed class MetadataScanner : ExceptionWrappingBase
{
    private ResourceHolder2 state;

    public MetadataScanner(CodecOptions options, ExceptionWrappingBase parent) : base(options, parent)
    {
        secondaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(@"<text")
        };
        primaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(@"<text"),
            Encoding.ASCII.GetBytes(@"<rect"),
            Encoding.ASCII.GetBytes(@"</text")
        };

        SetChildren(new BytePatternNode[]
            {
                new TextCollector(options, this)
            }
        );
    }

    public ResourceHolder2 GetState() => state;

    public void SetState(ResourceHolder2 value) => state = value;

    public override void ResetState()
    {
        // A fresh holder is made before the base reset, so text gathered earlier is no longer in
        // the state this scanner returns.
        state = new ResourceHolder2();
        base.ResetState();
    }

    protected override void AdvanceCounter(int count)
    {
        base.AdvanceCounter(count);
    }

    public override void Handle(object item)
    {
        if (item is TextCollector collector)
        {
            var holder = new ValueHolder3();
            holder.SetPayload(collector.GetText());
            holder.SetSource(default(CompressionMode4));

            GetState().GetResource().Add(holder);
        }

        base.Handle(item);
    }
}
