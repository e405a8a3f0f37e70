//
// Not serializable.
//
internal sealed class RangeContext
{
    private RangeNode node;
    private readonly ValueContext valueContext;
    private readonly ITextTransformer transformer;
    private TextRun3 firstRun;
    private TextRun3 lastRun;
    private RangeMarker marker;
    private bool done;

    //----------------------------------------------------------------------

    private RangeContext(ValueContext context, ITextTransformer transformer)
    {
        // Only the context and transformer are set here; the node, both runs, marker and done flag
        // keep their default values.
        this.valueContext = context;
        this.transformer = transformer;
    }

}
