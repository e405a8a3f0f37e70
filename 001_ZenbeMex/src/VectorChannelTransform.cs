/*
 * Applies one scalar function per channel to a four-component vector, building the per-channel
 * evaluators once from the given functions.
 */
using System.Numerics;

internal sealed class VectorChannelTransform : IVectorTransform2
{
    private IScalarTransform[] channels;

    public VectorChannelTransform(KeyBase[] functions, bool clamp)
    {
        channels = new IScalarTransform[functions.Length];
        // Each function becomes a clamping or non-clamping evaluator according to its type. Any
        // other function type throws LoaderException, so channels always matches functions in
        // length.
        for (int i = 0; i < functions.Length; i++)
        {
            KeyBase function = functions[i];

            ScalarFunction scalarFunction = function as ScalarFunction;
            if (scalarFunction != null)
            {
                channels[i] = new ScalarValue(scalarFunction, clamp);
                continue;
            }

            CurveFunction curveFunction = function as CurveFunction;
            if (curveFunction != null)
            {
                channels[i] = new TransferCurveEvaluator(curveFunction, clamp);
                continue;
            }

            throw new LoaderException(StringTable2.Lookup(-2077841940));
        }
    }

    public Vector4 Transform(Vector4 value)
    {
        // Channel i maps component i, so with two functions only X and Y change; channels past the
        // fourth are ignored.
        value.X = channels.Length >= 1 ? channels[0].Evaluate(value.X) : value.X;
        value.Y = channels.Length >= 2 ? channels[1].Evaluate(value.Y) : value.Y;
        value.Z = channels.Length >= 3 ? channels[2].Evaluate(value.Z) : value.Z;
        value.W = channels.Length >= 4 ? channels[3].Evaluate(value.W) : value.W;
        return value;
    }
}
