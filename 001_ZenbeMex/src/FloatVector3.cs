/*
 * Holds a float tensor of the given shape under the name "Measurement". Values reads it back with
 * GetData(true), SetWeightsAndBias replaces its contents after rejecting null, and abmh passes the
 * tensor to the factory's CreateSmoothed and hands the result to ejis.
 */
using System;

internal sealed class FloatVector3 : ParameterBase<float>, IFloatBuffer, INamedWrapper<float>
{
    private readonly Tensor<float> data;

    internal FloatVector3(int[] shape)
    {
        Name("Measurement");
        data = new Tensor<float>(shape);
    }

    protected Tensor<float> GetDataBuffer()
    {
        return data;
    }

    public float[] Values()
    {
        return GetDataBuffer().GetData(true);
    }

    public void SetWeightsAndBias(float[] values)
    {
        if (values == null)
            throw new ArgumentNullException("measurementStyles");
        GetDataBuffer().SetData(values);
    }

    protected override void abmh(IBufferFactory factory)
    {
        ejis(factory.CreateSmoothed(GetDataBuffer()));
    }
}
