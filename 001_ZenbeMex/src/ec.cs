/// <summary>
/// Four small contracts: IMetricsSource2 hands out an IScaleMetric and an IRatioMetric, while
/// IBlockStream is initialized with parameters and processes data at an offset.
/// </summary>
internal interface IRatioMetric
{
    float Ratio();
}

internal interface IMetricsSource2
{
    IScaleMetric Metrics();

    IRatioMetric Ratios();
}

internal interface IScaleMetric
{
    bool HasEntries();

    float Lookup(long key);
}

internal interface IBlockStream
{
    void Initialize(ICipherParameters2 parameters);

    int GetBlockSize();

    void Process(ICipherParameters2 parameters, byte[] data, int offset);
}
