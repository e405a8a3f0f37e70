using System;

internal sealed class AffineTransformLayer : xoq, IFloatSeries, IFloatBuffer, INamedWrapper<float>
{
    /// <summary>
    /// Creates a new layer.
    /// </summary>
    internal AffineTransformLayer(int inputSize, int outputSize, int padding, IVectorTransform initializer = null, bool useBias = false, bool useOutputBias = false)
        : base(inputSize, outputSize, padding, initializer, useBias, useOutputBias) {
        this.Name(StringTable2.Lookup(-2076933944));
    }

    /// <summary>
    /// Sets the weight matrices.
    /// </summary>
    /// <param name="parameters">Weights to set.</param>
    /// <exception cref="T:System.ArgumentNullException">If <paramref name="parameters">parameters</paramref> is null.</exception>
    /// <exception cref="T:System.ArgumentException">If the size does not match the number of weights in this layer.</exception>
    public void SetWeightsAndBias(float[] parameters) {
        if (parameters == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076933895));
        // The expected length is (inputs + outputs) * outputs: one inputs-by-outputs block
        // followed by one outputs-by-outputs block. With 3 and 2 that is 10 values, 6 then 4.
        if (parameters.Length != (this.fbgy() + this.fbgz()) * this.fbgz())
            throw new ArgumentException(StringTable2.Lookup(-2076931881));
        float[] array1 = new float[this.fbgy() * this.fbgz()];
        float[] array2 = new float[this.fbgz() * this.fbgz()];
        // Order matters: the first array1.Length values fill the input weights, and the rest fill
        // the square block.
        Array.Copy(parameters, 0, array1, 0, array1.Length);
        Array.Copy(parameters, array1.Length, array2, 0, array2.Length);
        // Both tensors take the output count as their first dimension, so each row holds one
        // output's weights.
        this.fbgy(new Tensor<float>(array1, new int[2]
        {
    this.fbgz(),
    this.fbgy()
        }));
        this.fbha(new Tensor<float>(array2, new int[2]
        {
    this.fbgz(),
    this.fbgz()
        }));
    }

    /// <summary>
    /// Sets biases.
    /// </summary>
    /// <param name="biases">Biases to set.</param>
    /// <exception cref="T:System.ArgumentNullException">If <paramref name="biases">biases</paramref> is null.</exception>
    /// <exception cref="T:System.ArgumentException">If the size is invalid.</exception>
    public void SetVector(float[] biases) {
        if (biases == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076933898));
        // A bias is needed for each output, so the length must equal fbgz().
        if (biases.Length != this.fbgz())
            throw new ArgumentException(StringTable2.Lookup(-2076930450) + this.fbgz() + StringTable2.Lookup(-2076844885));
        this.fbgz(new Tensor<float>(biases, this.fbgz()));
    }

    protected override void BuildOperation(IBufferFactory factory) {
        // Build reads whatever weights and biases are set at the time it is called.
        this.ejis(factory.CreateSimpleBlend(this.fbhe(), this.fbhf(), this.fbhg(), this.fbhd(), this.fbhb(), this.fbhc()));
    }
}
