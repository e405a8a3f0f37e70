/// <summary>
/// Wires a SampleSource into a GamutChecker once, at construction, and forwards each Process call
/// to that checker with a null second argument.
/// </summary>
internal sealed class FloatSamplePipeline
{
    private IFilterRunner gamma;
    private IFloatFilter epsilonMaker;

    public FloatSamplePipeline()
    {
        this.gamma = new SampleSource();
        this.epsilonMaker = new GamutChecker(this.gamma);
    }

    public void Process(float[] vector)
    {
        this.epsilonMaker.Process(vector, null);
    }
}
