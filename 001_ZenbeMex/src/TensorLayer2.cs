/*
 * Recurrent layer that takes its input and recurrent weights from one flat array and its biases
 * from another, each sized with three blocks per unit. CreateOperation hands the weights, bias,
 * both activations and the sequence and reverse flags to the pipeline. The operation therefore
 * uses whatever parameters are set when CreateOperation runs.
 */
using System;

internal sealed class TensorLayer2 : RecurrentLayerBase, IFloatBuffer, IFloatSequence, IGenericResolver<float>
{
    private readonly IVectorTransform2 mRecurrentActivation;

    internal TensorLayer2(int inputSize, int unitCount, int stepCount, IVectorTransform2 activation = null, IVectorTransform2 recurrentActivation = null, bool returnSequences = false, bool reverse = false)
            : base(inputSize, unitCount, stepCount, activation, returnSequences, reverse)
    {
        SetKey(StringTable.GetString(1247128590));

        // Kept here because the base constructor takes only the main activation; a null value is
        // stored as given.
        mRecurrentActivation = recurrentActivation;
    }

    /// <summary>
    /// Sets the input and recurrent weights from one array.
    /// </summary>
    public void SetLayerParameters(float[] value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1247126527));

        // For example, input size 4 with 2 units needs (4 + 2) * 2 * 3 = 36 values.
        if (value.Length != (GetInputSize() + GetUnitCount()) * GetUnitCount() * 3)
            throw new ArgumentException(StringTable.GetString(1247127946));

        float[] inputWeights = new float[GetInputSize() * GetUnitCount() * 3];
        float[] recurrentWeights = new float[GetUnitCount() * GetUnitCount() * 3];

        // The first input * units * 3 values (24 in that example) become the input weights, and
        // the remaining 12 the recurrent weights.
        Array.Copy(value, 0, inputWeights, 0, inputWeights.Length);
        Array.Copy(value, inputWeights.Length, recurrentWeights, 0, recurrentWeights.Length);

        // The tensors are shaped [units * 3, input] and [units * 3, units].
        SetInputWeights(new Tensor<float>(inputWeights, new int[] { GetUnitCount() * 3, GetInputSize() }));
        SetRecurrentWeights(new Tensor<float>(recurrentWeights, new int[] { GetUnitCount() * 3, GetUnitCount() }));
    }

    /// <summary>
    /// Sets the biases of the layer.
    /// </summary>
    public void SetBiases(float[] value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1247126516));

        // With 2 units, exactly 6 bias values are accepted.
        if (value.Length != GetUnitCount() * 3)
            throw new ArgumentException(string.Concat(StringTable.GetString(1247126497), GetUnitCount(), StringTable.GetString(1247084107)));

        SetBias(new Tensor<float>(value, GetUnitCount() * 3));
    }

    protected override void CreateOperation(IFilterPipeline pipeline)
    {
        SetOperation(pipeline.Apply(GetInputWeights(), GetRecurrentWeights(), GetBias(), GetActivation(), mRecurrentActivation, ReturnsSequences(), IsReversed()));
    }
}
