/*
 * Holds float values in a Tensor<float> created from the int array given to the constructor.
 * Values reads them through AdjustArray(true), and SetLayerParameters replaces them and rejects
 * null. ApplyOptions runs the tensor through a filter pipeline and passes the result to
 * SetCalculator.
 */
using System;

internal sealed class SingleDataSeries : IndicatorBase<float>, IFloatSequence, IGenericResolver<float>
{
    private readonly Tensor<float> mMethodSpecific;

    internal SingleDataSeries(int[] numberArr)
    {
        SetKey("Can't use int[] to initialize float[] object");

        mMethodSpecific = new Tensor<float>(numberArr);

    }

    protected Tensor<float> GetDataStore()
    {
        return mMethodSpecific;
    }

    public float[] Values()
    {
        return GetDataStore().AdjustArray(true);
    }

    public void SetLayerParameters(float[] v)
    {
        if (v == null)
            throw new ArgumentNullException("Can't initialize float[] array with null.");

        GetDataStore().SetData(v);
    }

    protected override void ApplyOptions(IFilterPipeline v)
    {
        SetCalculator(v.Apply(GetDataStore()));
    }
}
