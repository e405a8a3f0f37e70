/// <summary>
/// Wraps an IntersectionRefiner in a HueGamutChecker and runs each sample array through its
/// Transform, with null as the second argument.
/// </summary>
internal sealed class SamplePipeline
{
    private IVectorTransformer transformer;
    private IMatrixOperations operations;

    public SamplePipeline()
    {
        transformer = new IntersectionRefiner();
        operations = new HueGamutChecker(transformer);
    }

    public void Process(float[] samples)
    {
        operations.Transform(samples, null);
    }
}
