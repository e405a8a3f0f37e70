/*
 * Runs one step of a gated recurrent cell. The input and the previous hidden state are combined
 * with their weight tensors and a bias, and the result is split into four equal slices that act as
 * input, forget, candidate and output gates. These produce a new cell state, handed back through
 * the out parameter, and the new hidden output, which is returned. A caller passes both back in on
 * the next step.
 */
using System;
using System.Collections.Generic;

internal sealed class DualTreeTransform : Aggregate2<float>, ICalculator<float>, CalculationEngine<float>
{
    private readonly Tensor<float> inputWeights;
    private readonly Tensor<float> bias;
    private readonly Tensor<float> recurrentWeights;
    private readonly IVectorTransform2 cellActivation;
    private readonly IVectorTransform2 gateActivation;
    private readonly bool firstFlag;
    private readonly bool secondFlag;

    internal DualTreeTransform(Tensor<float> inputWeights, Tensor<float> bias, Tensor<float> recurrentWeights, IVectorTransform2 cellActivation, IVectorTransform2 gateActivation, bool firstFlag, bool secondFlag)
    {
        this.inputWeights = inputWeights ?? throw new ArgumentNullException(nameof(inputWeights));
        this.bias = bias ?? throw new ArgumentNullException(nameof(bias));
        this.recurrentWeights = recurrentWeights ?? throw new ArgumentNullException(nameof(recurrentWeights));
        // A null activation is replaced by a new syr instance, so both activation fields are
        // non-null after construction.
        this.cellActivation = cellActivation ?? new syr();
        this.gateActivation = gateActivation ?? new syr();
        this.firstFlag = firstFlag;
        this.secondFlag = secondFlag;
    }

    internal Tensor<float> Transform(Tensor<float> input, Tensor<float> hidden, Tensor<float> cellState, out Tensor<float> newCellState)
    {
        IVectorMath math = ShapeFactory3.cbox;
        Tensor<float> gates = NumericOps.Add(NumericOps.Add(NumericOps.Compare(inputWeights, input), bias), NumericOps.Compare(recurrentWeights, hidden));
        // The slice width is dimension 2 of recurrentWeights. For a width of 32, the gate tensor
        // is split along axis 1 into four 32-wide slices, read in the order input, forget,
        // candidate, output.
        int size = recurrentWeights.aaiz()[2];
        List<Tensor<float>> parts = NumericOps.Split(gates, new int[] { size, size, size, size }, 1);

        Tensor<float> inputGate = gateActivation.Transform(parts[0], math);
        Tensor<float> forgetGate = gateActivation.Transform(parts[1], math);
        Tensor<float> candidate = cellActivation.Transform(parts[2], math);
        Tensor<float> outputGate = gateActivation.Transform(parts[3], math);

        // The new cell state is forget gate times old state plus input gate times candidate. The
        // cell activation is then applied again to that state before the output gate scales it.
        newCellState = NumericOps.Add(NumericOps.Multiply(forgetGate, cellState), NumericOps.Multiply(inputGate, candidate));
        return NumericOps.Multiply(outputGate, cellActivation.Transform(newCellState, math));
    }
}
