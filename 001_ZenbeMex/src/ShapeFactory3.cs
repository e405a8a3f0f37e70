/// <summary>
/// Implements IFilterPipeline with one-line factory methods: each passes its arguments unchanged to
/// a new instance of a concrete class and returns it as an ICalculator or IListCalculator. Nothing
/// is cached, so every call creates a new object. Callers pick the product through overloads that
/// differ in argument types and counts.
/// </summary>
internal sealed class ShapeFactory3 : IFilterPipeline
{
    /// <summary>
    /// A single ActivationFunctions instance, created when the type is initialized, is shared
    /// through this static field.
    /// </summary>
    internal static readonly IVectorMath VectorMath = new ActivationFunctions();

    public ICalculator<float> Apply(Tensor<float> first, Tensor<float> second, Tensor<float> third)
    {
        return new CurveShape(first, second, third);
    }

    /// <summary>
    /// The struct constraint on T carries over to IdHolder&lt;T&gt;, which receives only the size.
    /// </summary>
    public IListCalculator<T> Apply<T>(int size) where T : struct
    {
        return new IdHolder<T>(size);
    }

    public ICalculator<float> Apply(IMatrix<float> matrix, Tensor<float> tensor, int firstIndex, int secondIndex, int thirdIndex, int fourthIndex)
    {
        return new MatrixPathShape(matrix, tensor, firstIndex, secondIndex, thirdIndex, fourthIndex);
    }

    public IListCalculator<float> Apply(Tensor<float> tensor)
    {
        return new FloatValueProvider(tensor);
    }

    /// <summary>
    /// When the caller omits index, -1 is passed through to GradientShape.
    /// </summary>
    public IListCalculator<float> Apply(IGradient gradient, int index = -1)
    {
        return new GradientShape(gradient, index);
    }

    public ICalculator<float> Apply(Tensor<float> first, Tensor<float> second)
    {
        return new SegmentShape(first, second);
    }

    public ICalculator<float> Apply(Tensor<float> tensor, int count)
    {
        return new ChainedSeries(tensor, count);
    }

    /// <summary>
    /// Returns a fresh EmptyShape&lt;T&gt; that takes no inputs.
    /// </summary>
    public ICalculator<T> Create<T>() where T : struct
    {
        return new EmptyShape<T>();
    }

    public ICalculator<float> Apply(int first, int second, double firstScale, double secondScale)
    {
        return new EllipseShape(first, second, firstScale, secondScale);
    }

    public ICalculator<float> Apply(int first, int second)
    {
        return new ColumnMaxFilter(first, second);
    }

    public ICalculator<float> Apply(IVectorTransform2 transform)
    {
        return new FloatNodeResolver(transform);
    }

    public ICalculator<float> Apply(Tensor<float> first, Tensor<float> second, Tensor<float> third, IVectorTransform2 firstTransform, IVectorTransform2 secondTransform, bool firstFlag, bool secondFlag)
    {
        return new SplineShape(first, second, third, firstTransform, secondTransform, firstFlag, secondFlag);
    }

    /// <summary>
    /// Blend takes the same parameters as the seven-argument Apply above, so it needs its own name
    /// because C# overloads cannot differ only by return value; it builds a DualTreeTransform
    /// instead of a SplineShape.
    /// </summary>
    public ICalculator<float> Blend(Tensor<float> first, Tensor<float> second, Tensor<float> third, IVectorTransform2 firstTransform, IVectorTransform2 secondTransform, bool firstFlag, bool secondFlag)
    {
        return new DualTreeTransform(first, second, third, firstTransform, secondTransform, firstFlag, secondFlag);
    }

    public ICalculator<float> Apply(Tensor<float> first, Tensor<float> second, Tensor<float> third, IVectorTransform2 transform, bool firstFlag, bool secondFlag)
    {
        return new ArcShape2(first, second, third, transform, firstFlag, secondFlag);
    }

    /// <summary>
    /// The parameterless overload returns a new DefaultShape2.
    /// </summary>
    public ICalculator<float> Create()
    {
        return new DefaultShape2();
    }
}
