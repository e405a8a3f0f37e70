/*
 * Holds the parameters of one fully connected layer: an inputCount by outputCount weight matrix, a
 * bias vector of outputCount values and a separate hidden vector of the same length.
 * SetLayerParameters splits one flat array into the matrix and the bias vector, and Values joins
 * them again with the weights first. SetBiases and GetBias work on the hidden vector. ApplyOptions
 * passes all three tensors to the pipeline, and OnItem throws while any of them is missing, so
 * both setters must run before items are processed.
 */
using System;
using System.Linq;

internal sealed class DenseLayerWeights : IndicatorBase<float>, IFloatBuffer, IFloatSequence, IGenericResolver<float>
{
    private readonly int inputCount;
    private readonly int outputCount;
    private Tensor<float> weights;
    private Tensor<float> biases;
    private Tensor<float> hidden;

    /// <summary>
    /// Both sizes must be at least 1. They fix every array length the setters accept, and SetKey
    /// supplies the prefix used in OnItem's error messages.
    /// </summary>
    internal DenseLayerWeights(
        int inputCount,
        int outputCount)
    {
        if (inputCount <= 0)
        {
            throw new ArgumentException("Number of input variables must be positive.");
        }
        if (outputCount <= 0)
        {
            throw new ArgumentException("Number of output variables must be positive.");
        }
        SetKey("WeightsNN");

        this.inputCount = inputCount;
        this.outputCount = outputCount;
    }

    public void SetLayerParameters(
        float[] parameters)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException("WeightsNNM");
        }
        // The array holds the matrix followed by one value per output. With 3 inputs and 2 outputs
        // it needs (3+1)*2 = 8 values: the first 6 form the 3x2 weights and the last 2 the biases.
        if (parameters.Length != (inputCount + 1) * outputCount)
        {
            throw new ArgumentException("Matrix has invalid dimension.");
        }

        float[] wghtMatrix = new float[inputCount * outputCount];
        float[] wghtVect = new float[outputCount];
        Array.Copy(parameters, 0, wghtMatrix, 0, wghtMatrix.Length);
        Array.Copy(parameters, wghtMatrix.Length, wghtVect, 0, wghtVect.Length);

        weights = new Tensor<float>(wghtMatrix, new int[] { inputCount, outputCount });
        biases = new Tensor<float>(wghtVect, new int[] { outputCount });
    }

    public float[] Values()
    {
        // An empty result means SetLayerParameters has not been called.
        if (weights == null || biases == null)
        {
            return new float[0];
        }

        return weights.daeh(true).Concat(biases.daeh(true)).ToArray();
    }

    public void SetBiases(
        float[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException("HiddenMatrix");
        }
        if (values.Length != outputCount)
        {
            throw new ArgumentException("Matrix has invalid dimension.");
        }

        // This fills the hidden vector, which GetBias returns and ApplyOptions passes third. The
        // bias vector is only set by SetLayerParameters.
        this.hidden = new Tensor<float>(values, outputCount);
    }

    public float[] GetBias()
    {
        if (hidden == null)
        {
            return new float[0];
        }

        return hidden.daeh(true);
    }

    protected override void ApplyOptions(
        IFilterPipeline pipeline)
    {
        // The pipeline receives the weights, biases and hidden vector in that order, and its
        // result becomes the calculator.
        SetCalculator(pipeline.Apply(weights, biases, this.hidden));
    }

    protected override void OnItem(
        DataReference item)
    {
        if (weights == null || biases == null)
        {
            throw new NullReferenceException(GetKey() +
                                             ": NULL weight matrixes are not allowed for this neural network type.");
        }

        if (hidden == null)
        {
            throw new NullReferenceException(GetKey() +
                                             ": Hidden matrix cannot be NULL.");
        }
    }
}
