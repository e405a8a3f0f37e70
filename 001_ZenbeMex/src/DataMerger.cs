/// <summary>
/// Holds a base value, an operand and a byte-stream context, all set by one of the Initialize
/// methods, which must run before Merge because the constructor leaves them unset. Merge evaluates
/// the three byte arrays against the base value through ModularOperations.Evaluate, then lets the
/// operand combine that result with the base value.
/// </summary>
internal sealed class DataMerger
{
    protected BigNumber baseData;
    protected BigNumber operand;
    protected IByteStream context;

    public DataMerger()
    {
    }

    public void Initialize(BigNumber baseData, BigNumber operand, IByteStream context)
    {
        this.baseData = baseData;
        this.operand = operand;
        this.context = context;
    }

    public void InitializeFrom(MergeSource source, IByteStream context)
    {
        this.Initialize(source.GetBaseData(), source.GetOperand(), context);
    }

    public BigNumber Merge(byte[] hints, byte[] featureValues, byte[] alternates)
    {
        BigNumber result = ModularOperations.Evaluate(this.context, this.baseData, hints, featureValues, alternates);
        return this.operand.Apply(result, this.baseData);
    }
}
