/*
 * Builds a sequential network by appending layers to an ordered list, then passes input through
 * them in that order. Each Add method builds one layer, creating any activation transforms through
 * ActivationFactory, and hands it to AddLayer, which renames it and returns the builder for
 * chaining. The two visit methods give every layer that also implements IFloatBuffer to an import
 * or export visitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ModelBuilder
{
    /// <summary>
    /// Layers in the order Forward applies them; AddLayer is the only place that appends.
    /// </summary>
    private readonly List<INamedWrapper<float>> layers = new List<INamedWrapper<float>>();
    /// <summary>
    /// Maps each layer name, as read before renaming, to how many layers with that name have been
    /// added.
    /// </summary>
    private readonly Dictionary<string, int> nameCounts = new Dictionary<string, int>();

    public ModelBuilder()
    {
    }

    internal int GetLayerCount()
    {
        return layers.Count;
    }

    /// <summary>
    /// With no layers, the input is returned only if it is already a Tensor&lt;float&gt;; any other
    /// source throws ArgumentException. Otherwise the first layer takes the raw source, each later
    /// layer takes the previous tensor, and all of them get the same mode.
    /// </summary>
    public Tensor<float> Forward(IDimensionSource data, Context4 mode)
    {
        if (layers.Count == 0)
        {
            if (data is Tensor<float> tensor)
                return tensor;
            throw new ArgumentException(StringTable2.Lookup(-2076919284));
        }

        Tensor<float> t = layers[0].Wrap(data, mode);
        for (int j = 1; j < layers.Count; j++)
            t = layers[j].Wrap(t, mode);

        return t;
    }

    public ModelBuilder AddDense(int inputSize, int outputSize)
    {
        return AddLayer(new DenseLayer(inputSize, outputSize));
    }

    public ModelBuilder AddConvolution(int inputChannels, int outputChannels, int kernelSize, int stride, int padding)
    {
        return AddLayer(new ConvolutionLayer(inputChannels, outputChannels, kernelSize, stride, padding));
    }

    public ModelBuilder AddDropout(int size)
    {
        return AddLayer(new DropoutLayer(size));
    }

    public ModelBuilder AddPaddedConvolution(int size, int inputSize, int kernelSize, ActivationKind activation, ActivationKind gateActivation, bool useBias, bool reverse)
    {
        IVectorTransform f1 = ActivationFactory.CreateActivation(activation, 1);
        IVectorTransform g1 = ActivationFactory.CreateActivation(gateActivation, 1);
        return AddLayer(new PaddedConvolutionLayer(size, inputSize, kernelSize, f1, g1, useBias, reverse));
    }

    public ModelBuilder AddScaledLayer(int size, int inputSize, double scale, double shift)
    {
        return AddLayer(new NormalizationLayer(size, inputSize, scale, shift));
    }

    /// <summary>
    /// Uses the parameterless NormalizationLayer constructor, while AddScaledLayer passes sizes,
    /// scale and shift to the same type.
    /// </summary>
    public ModelBuilder AddBatchNorm()
    {
        return AddLayer(new NormalizationLayer());
    }

    public ModelBuilder AddTransposedConvolution(int inputChannels, int outputChannels, int kernelSize, ActivationKind activation, ActivationKind gateActivation, bool useBias, bool reverse)
    {
        IVectorTransform f1 = ActivationFactory.CreateActivation(activation, 1);
        IVectorTransform g1 = ActivationFactory.CreateActivation(gateActivation, 1);
        return AddLayer(new FloatMatrixBlock(inputChannels, outputChannels, kernelSize, f1, g1, useBias, reverse));
    }

    public ModelBuilder AddPooling(int size, int stride)
    {
        return AddLayer(new TextLineLayout(size, stride));
    }

    public ModelBuilder AddReluActivation()
    {
        return AddLayer(new FloatParameter(ActivationFactory.CreateActivation(ActivationKind.Relu, 1)));
    }

    public ModelBuilder AddLayerWithActivation(int inputSize, int outputSize, int depth, ActivationKind activation)
    {
        IVectorTransform f1 = ActivationFactory.CreateActivation(activation, 1);
        return AddLayer(new AffineTransformLayer(inputSize, outputSize, depth, f1, false, false));
    }

    public ModelBuilder AddSoftmax()
    {
        return AddLayer(new FloatSetting());
    }

    /// <summary>
    /// Layers that do not implement IFloatBuffer are skipped, and the rest are visited in list
    /// order.
    /// </summary>
    public void VisitLayers(IStringFloatStore optimizer)
    {
        LayerImportVisitor visitor = new LayerImportVisitor(optimizer);
        foreach (var item in layers.OfType<IFloatBuffer>())
            visitor.Visit(item, null);
    }

    public void VisitLayersForExport(IStringFloatStore optimizer)
    {
        LayerExportVisitor visitor = new LayerExportVisitor(optimizer);
        foreach (var item in layers.OfType<IFloatBuffer>())
            visitor.Visit(item, null);
    }

    /// <summary>
    /// The name is made unique before the layer joins the list, and returning this lets Add calls
    /// be chained.
    /// </summary>
    private ModelBuilder AddLayer(INamedWrapper<float> layer)
    {
        EnsureUniqueName(layer);

        layers.Add(layer);

        return this;
    }

    /// <summary>
    /// Every name gets a counter suffix, the first one included. For example, two layers whose
    /// Name() returns X become X1 and X2, because the count for X goes from 0 to 1 and then from 1
    /// to 2. Every read before the final rename sees the original name.
    /// </summary>
    private void EnsureUniqueName(INamedWrapper<float> layer)
    {
        // Checking a duplicate and generate a different name
        if (!nameCounts.ContainsKey(layer.Name()))
            nameCounts.Add(layer.Name(), 0);

        int n = nameCounts[layer.Name()] + 1;

        // Update
        nameCounts[layer.Name()] = n;

        layer.Name(layer.Name() + n.ToString());
    }
}
