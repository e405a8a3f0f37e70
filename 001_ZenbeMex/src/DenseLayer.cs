/*
 * Holds a dense layer's parameters: a weight tensor built from a flat array, and a bias vector,
 * both sized by the unit count fixed at construction. The setters check lengths against that
 * count. The getters return an empty array until a value is set. The akru override checks that
 * both tensors exist and agree with each other and with the input.
 */
using System;

internal sealed class DenseLayer : ParameterBase<float>, IFloatSeries, IFloatBuffer, INamedWrapper<float>
{
    private Tensor<float> weights;
    private Tensor<float> biases;
    /// <summary>
    /// Always positive, because the constructor rejects zero or negative counts, so the divisions
    /// in SetWeightsAndBias never divide by zero.
    /// </summary>
    private int unitCount;

    internal DenseLayer(int units)
    {
        if (units <= 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076930243));
        }
        Initialize(units);
    }

    internal int GetUnitCount()
    {
        return unitCount;
    }

    private void SetUnitCount(int units)
    {
        unitCount = units;
    }

    public void SetWeightsAndBias(float[] values)
    {
        if (values == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076930228));
        }
        // The flat array must split evenly into one row per unit. With 4 units, 12 values give 3
        // inputs per unit and shape {1, 4, 3, 1}, while 10 values leave remainder 2 and throw.
        if (values.Length % GetUnitCount() != 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076930183));
        }
        int inputCount = values.Length / GetUnitCount();
        weights = new Tensor<float>(values, new int[] { 1, GetUnitCount(), inputCount, 1 });
    }

    public float[] Values()
    {
        if (weights == null)
        {
            return new float[0];
        }
        return weights.GetData(true);
    }

    public void SetVector(float[] values)
    {
        if (values == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076930125));
        }
        if (values.Length != GetUnitCount())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076931312));
        }
        // Its length has already been checked to equal the unit count.
        biases = new Tensor<float>(values, GetUnitCount());
    }

    public float[] GetBiases()
    {
        if (biases == null)
        {
            return new float[0];
        }
        return biases.GetData(true);
    }

    /// <summary>
    /// Hands weights and biases to the factory as one pair; this method itself does not check
    /// either for null.
    /// </summary>
    protected override void abmh(IBufferFactory factory)
    {
        ejis(factory.CreatePair(weights, biases));
    }

    protected override void akru(IDimensionSource input)
    {
        if (weights == null)
        {
            throw new System.NullReferenceException(Name() + StringTable2.Lookup(-2076931243));
        }
        if (biases == null)
        {
            throw new System.NullReferenceException(Name() + StringTable2.Lookup(-2076931223));
        }
        // The null checks come first so these dimension comparisons never dereference a missing
        // tensor.
        if (weights.ecvh() != biases.ecvh())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076930136));
        }
        if (weights.ecvj() != input.ecvl())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076930066));
        }
    }

    private void Initialize(int units)
    {
        Name(StringTable2.Lookup(-2076930515));
        SetUnitCount(units);
    }
}
