/*
 * Gate layer whose weights arrive as flat float arrays and are split into tensors with four row
 * blocks per hidden unit. SetLayerParameters and SetBiases check the sizes before storing tensors
 * in the base class. BuildLayer passes the stored weights, biases, activation, output transform
 * and both options to the pipeline's Blend and keeps the result as output.
 */
using System;

internal sealed class WeightedLayer : GateLayerBase, IFloatBuffer, IFloatSequence, IGenericResolver<float>
{
    private readonly IVectorTransform2 outputTransform;

    internal WeightedLayer(int inputSize, int hiddenSize, int depth, IVectorTransform2 activation = null, IVectorTransform2 outputTransform = null, bool firstOption = false, bool secondOption = false)
        : base(inputSize, hiddenSize, depth, activation, firstOption, secondOption)
    {
        SetKey(StringTable.GetString(1247126379));
        // Optional; left null when not given and passed to Blend as is.
        this.outputTransform = outputTransform;
    }

    /// <summary>
    /// Expects input weights followed by recurrent weights in one array. With input size 3 and
    /// hidden size 2, the length must be (3+2)*2*4 = 40: the first 24 values form an [8, 3] tensor
    /// and the last 16 an [8, 2] tensor.
    /// </summary>
    public void SetLayerParameters(float[] parameters)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247126363));
        }
        if (parameters.Length != (GetInputSize() + GetHiddenSize()) * GetHiddenSize() * 4)
        {
            throw new ArgumentException(StringTable.GetString(1247127946));
        }

        float[] inputWeights = new float[GetInputSize() * GetHiddenSize() * 4];
        float[] recurrentWeights = new float[GetHiddenSize() * GetHiddenSize() * 4];
        Array.Copy(parameters, 0, inputWeights, 0, inputWeights.Length);
        Array.Copy(parameters, inputWeights.Length, recurrentWeights, 0, recurrentWeights.Length);
        SetInputWeights(new Tensor<float>(inputWeights, new int[] { GetHiddenSize() * 4, GetInputSize() }));
        SetRecurrentWeights(new Tensor<float>(recurrentWeights, new int[] { GetHiddenSize() * 4, GetHiddenSize() }));
    }

    /// <summary>
    /// Needs exactly four values per hidden unit, so hidden size 2 means 8 biases, stored as a
    /// one-dimensional tensor.
    /// </summary>
    public void SetBiases(float[] biases)
    {
        if (biases == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247126352));
        }
        if (biases.Length != GetHiddenSize() * 4)
        {
            throw new ArgumentException(StringTable.GetString(1247126497) + GetHiddenSize() + StringTable.GetString(1247084107));
        }
        SetBiasTensor(new Tensor<float>(biases, GetHiddenSize() * 4));
    }

    protected override void BuildLayer(IFilterPipeline pipeline)
    {
        SetOutput(pipeline.Blend(GetInputWeights(), GetRecurrentWeights(), GetBiasValues(), GetActivation(), outputTransform, GetFirstOption(), GetSecondOption()));
    }
}
