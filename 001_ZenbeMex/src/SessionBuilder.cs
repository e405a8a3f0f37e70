/// <summary>
/// Open casts the supplied data to a request context and caches its random source. Produce then has
/// that context's transform fill two sized buffers and wraps them as an output and an input block,
/// so Open must run before Produce.
/// </summary>
internal sealed class SessionBuilder
{
    private RequestContext2 context;
    private int firstParameter;
    private int secondParameter;
    private RandomSource random;

    public SessionBuilder()
    {
    }

    private void Initialize(BitmapData2 d)
    {
        // Throws InvalidCastException if d is not a RequestContext2.
        context = (RequestContext2)d;
        random = d.ejir();
        firstParameter = context.dafc().atgu();
        secondParameter = context.dafc().atgw();
    }

    private KeyPair3 GenerateKeyPair()
    {
        BlockTransform transform = context.dafc().atgy();
        byte[] inputBytes = new byte[transform.aowb()];
        byte[] outputBytes = new byte[transform.aowc()];
        // This three-argument aowb fills both buffers, while the no-argument aowb and aowc above
        // only give their sizes.
        transform.aowb(outputBytes, inputBytes, random);
        OutputBlock output = new OutputBlock(context.dafc(), outputBytes);
        InputBlock input = new InputBlock(context.dafc(), inputBytes);
        return new KeyPair3(output, input);
    }

    public void Open(BitmapData2 d)
    {
        Initialize(d);
    }

    public KeyPair3 Produce()
    {
        return GenerateKeyPair();
    }
}
