/*
 * Turns an ActivationKind into a new IVectorTransform instance on each call, so no instance is
 * shared between callers. Only the LogSoftmax and Softmax cases pass the axis argument on, and
 * every other kind ignores it.
 */
using System;

internal static class ActivationFactory
{
    internal static IVectorTransform CreateActivation(ActivationKind kind, int axis)
    {
        switch (kind)
        {
            case ActivationKind.Elu:
                return new ScalingFilter();
            case ActivationKind.HardSigmoid:
                return new FloatTransform();
            case ActivationKind.Linear:
                return new IdentityTransform2();
            case ActivationKind.LogSoftmax:
                return new LogSoftmaxActivation(axis);
            case ActivationKind.Relu:
                return new ReluActivation();
            case ActivationKind.Relu6:
                return new Relu6Activation();
            case ActivationKind.Selu:
                return new SeluActivation();
            case ActivationKind.Sigmoid:
                return new ValueTransformer();
            case ActivationKind.Softmax:
                return new ComponentSelector(axis);
            case ActivationKind.Softplus:
                return new SoftplusActivation();
            case ActivationKind.Softsign:
                return new ScalarTransformer();
            case ActivationKind.Tanh:
                return new TanhActivation();
            // Any value outside the twelve listed kinds, such as an integer cast to
            // ActivationKind, ends up here and throws ArgumentException with the kind formatted
            // into the message.
            default:
                throw new ArgumentException(string.Format(StringTable2.Lookup(-2076928975), kind));
        }
    }
}
