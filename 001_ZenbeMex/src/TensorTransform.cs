/*
 * Runs one gated recurrent step on float tensors through TensorOps. A projection of the input and
 * a projection of the state are each split into update, reset and candidate parts. The gates go
 * through gateActivation, and the candidate through candidateActivation after mixing reset into
 * its state input. A null activation becomes IdentityTransform2.
 */
using System;
using System.Collections.Generic;

internal sealed class TensorTransform : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
    private readonly Tensor<float> inputWeights;

    private readonly Tensor<float> inputBias;

    private readonly Tensor<float> recurrentWeights;

    private readonly IVectorTransform candidateActivation;

    private readonly IVectorTransform gateActivation;

    private readonly bool firstFlag;

    private readonly bool secondFlag;

    internal TensorTransform(Tensor<float> inputWeights, Tensor<float> inputBias, Tensor<float> recurrentWeights,
        IVectorTransform candidateActivation, IVectorTransform gateActivation, bool firstFlag, bool secondFlag)
    {
        this.inputWeights = inputWeights ?? throw new ArgumentNullException(StringTable2.Lookup(-2076932355));
        this.inputBias = inputBias ?? throw new ArgumentNullException(StringTable2.Lookup(-2076932374));
        this.recurrentWeights = recurrentWeights ?? throw new ArgumentNullException(StringTable2.Lookup(-2076932377));
        this.candidateActivation = candidateActivation ?? new IdentityTransform2();
        this.gateActivation = gateActivation ?? new IdentityTransform2();
        this.firstFlag = firstFlag;
        this.secondFlag = secondFlag;
    }

    internal Tensor<float> Forward(Tensor<float> input, Tensor<float> state)
    {
        IVectorMath math = SignalSourceFactory.anah;
        Tensor<float> inputProjection = TensorOps.dgbg(TensorOps.dgbk(inputWeights, input), inputBias);

        // Hidden size is dimension 2 of recurrentWeights. The weights are cut along axis 1 into a
        // 2×hidden block for the gates and a hidden block for the candidate, so hidden 4 gives
        // parts of 8 and 4.
        int hiddenSize = recurrentWeights.GetShape()[2];
        List<Tensor<float>> weightParts = TensorOps.dgbg(recurrentWeights, new int[] { 2 * hiddenSize, hiddenSize }, 1);
        Tensor<float> gateWeights = weightParts[0];
        Tensor<float> candidateWeights = weightParts[1];
        Tensor<float> gateProjection = TensorOps.dgbk(gateWeights, state);

        // Three equal blocks along axis 1 in update, reset, candidate order; a width of 12 gives
        // three blocks of 4 by integer division.
        int inputPart = inputProjection.GetShape()[1] / 3;
        List<Tensor<float>> inputParts = TensorOps.dgbg(inputProjection, new int[] { inputPart, inputPart, inputPart }, 1);
        Tensor<float> updateInput = inputParts[0];
        Tensor<float> resetInput = inputParts[1];
        Tensor<float> candidateInput = inputParts[2];

        // The first half of the gate projection pairs with the update input, the second half with
        // the reset input.
        int gatePart = gateProjection.GetShape()[1] / 2;
        List<Tensor<float>> gateParts = TensorOps.dgbg(gateProjection, new int[] { gatePart, gatePart }, 1);
        Tensor<float> updateState = gateParts[0];
        Tensor<float> resetState = gateParts[1];

        Tensor<float> update = gateActivation.Transform(TensorOps.dgbg(updateInput, updateState), math);
        Tensor<float> reset = gateActivation.Transform(TensorOps.dgbg(resetInput, resetState), math);
        // Reset only affects the candidate path, where it is combined with state before the
        // candidateWeights product.
        Tensor<float> candidateState = TensorOps.dgbk(candidateWeights, TensorOps.dgbi(reset, state));
        Tensor<float> candidate = candidateActivation.Transform(TensorOps.dgbg(candidateInput, candidateState), math);

        // Pairs update with the old state, and the value made from update, −1f and 1f with the
        // candidate. If dgbi multiplies and dgbg adds elementwise, that value is 1 − update, so
        // the two weights complement each other.
        return TensorOps.dgbg(
            TensorOps.dgbi(update, state),
            TensorOps.dgbi(TensorOps.dgbg(TensorOps.dgbi(update, -1f), 1f), candidate));
    }
}
