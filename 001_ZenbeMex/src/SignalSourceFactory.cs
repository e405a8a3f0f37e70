/// <summary>
/// Implements IBufferFactory by constructing concrete calculator and aggregator types. Each Create
/// method passes its arguments straight to a constructor, with no checks or caching, so every call
/// returns a new object. DefaultMath, by contrast, is one shared static instance.
/// </summary>
internal sealed class SignalSourceFactory : IBufferFactory
{
    public SignalSourceFactory()
    {
    }

    /// <summary>
    /// The default vector math.
    /// </summary>
    internal static readonly IVectorMath DefaultMath = new iqz();

    /// <summary>
    /// Passes args, key and value to SeriesTriple in that order.
    /// </summary>
    public IVectorCalculator<float> CreateBlendCurve(
        Tensor<float> args,
        Tensor<float> key,
        Tensor<float> value)
    {
        return new SeriesTriple(args, key, value);
    }

    /// <summary>
    /// Passes the capacity through unchanged; T is limited to value types.
    /// </summary>
    public IAggregator<T> CreateBuffer<T>(int capacity)
        where T : struct
    {
        return new CapacityHolder<T>(capacity);
    }

    /// <summary>
    /// Passes the kernel cache, the value tensor and the four integers to ParallelConvolution in
    /// the same order.
    /// </summary>
    public IVectorCalculator<float> CreatePatchCurve(
        KernelCache<float> key,
        Tensor<float> value,
        int mergeSelf,
        int mergeOther,
        int groupSelf,
        int groupOther)
    {
        return new ParallelConvolution(key, value,
            mergeSelf, mergeOther,
            groupSelf, groupOther);
    }

    public IAggregator<float> CreateSmoothed(Tensor<float> value)
    {
        return new FloatProvider(value);
    }

    /// <summary>
    /// When index is omitted, -1 is passed on.
    /// </summary>
    public IAggregator<float> CreateIndexed(TensorOperation2 value, int index = -1)
    {
        return new lgs(value, index);
    }

    public IVectorCalculator<float> CreatePair(Tensor<float> left, Tensor<float> right)
    {
        return new TensorOperation(left, right);
    }

    public IVectorCalculator<float> CreateDelayed(Tensor<float> value, int index)
    {
        return new ScalarInterpolator(value, index);
    }

    public IVectorCalculator<T> CreateEmpty<T>()
        where T : struct
    {
        return new svy<T>();
    }

    /// <summary>
    /// Passes both sizes and both doubles to bhb unchanged.
    /// </summary>
    public IVectorCalculator<float> CreateRange(
        int sourceSize,
        int targetSize,
        double a,
        double b)
    {
        return new bhb(
            sourceSize,
            targetSize,
            a, b);
    }

    public IVectorCalculator<float> CreateGrid(
        int sourceSize,
        int targetSize)
    {
        return new ihg(
            sourceSize, targetSize);
    }

    public IVectorCalculator<float> CreateWrapper(IVectorTransform keyProvider)
    {
        return new FloatResolver(keyProvider);
    }

    /// <summary>
    /// Passes the three tensors, both transforms and both flags to TensorTransform in that order.
    /// </summary>
    public IVectorCalculator<float> CreateBlendedPair(
        Tensor<float> args,
        Tensor<float> key,
        Tensor<float> value,
        IVectorTransform scaleX,
        IVectorTransform scaleY,
        bool n,
        bool p)
    {
        return new TensorTransform(
            args,
            key,
            value,
            scaleX,
            scaleY,
            n,
            p);
    }

    /// <summary>
    /// Takes the same seven arguments as CreateBlendedPair, in the same order, but passes them to
    /// why instead.
    /// </summary>
    public IVectorCalculator<float> CreateReversedBlend(
        Tensor<float> args,
        Tensor<float> key,
        Tensor<float> value,
        IVectorTransform scaleX,
        IVectorTransform scaleY,
        bool n,
        bool p)
    {
        return new why(
            args,
            key,
            value,
            scaleX,
            scaleY,
            n,
            p);
    }

    /// <summary>
    /// Like the blended variants, but with a third tensor in place of args and no X transform.
    /// </summary>
    public IVectorCalculator<float> CreateSimpleBlend(
        Tensor<float> key,
        Tensor<float> value,
        Tensor<float> third,
        IVectorTransform scaleY,
        bool n,
        bool p)
    {
        return new ThreeInputMixer(
            key,
            value,
            third,
            scaleY,
            n,
            p);
    }

    public IVectorCalculator<float> CreateDefault()
    {
        return new etz();
    }
}
