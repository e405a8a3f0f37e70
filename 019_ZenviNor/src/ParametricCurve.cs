/// <summary>
/// Reads a parametric curve from a big-endian stream and evaluates it on inputs clamped to 0..1.
/// Process must run first: it checks the type tag, then reads a function type from 0 to 4 that
/// decides how many fixed-point parameters are stored in Samples. IsConverged and Evaluate both
/// switch on that same function type.
/// </summary>
internal sealed class ParametricCurve : RootFinder {
    private short functionType;
    public override void Process(BinaryStreamReader6 reader) {
        source = (ColorSpaceTag2)(int)reader.ReadBigEndianUInt32();
        Initialize();
        cacheKey = reader.ReadBigEndianUInt32();
        functionType = (short)reader.ReadBigEndianUInt16();
        // Two bytes between the function type and the parameters are read and discarded.
        reader.ReadBigEndianUInt16();
        // Function types 0 to 4 store 1, 3, 4, 5 and 7 parameters; any other type leaves Samples
        // as it was.
        switch (functionType) {
        case 0:
            Samples = reader.ReadFixedPointFloats(1);
            break;
        case 1:
            Samples = reader.ReadFixedPointFloats(3);
            break;
        case 2:
            Samples = reader.ReadFixedPointFloats(4);
            break;
        case 3:
            Samples = reader.ReadFixedPointFloats(5);
            break;
        case 4:
            Samples = reader.ReadFixedPointFloats(7);
            break;
        }
    }
    public override bool IsConverged() {
        // Type 0 counts as converged only when its exponent is about 1, which makes Evaluate
        // return the input unchanged. Unknown types also return true, matching Evaluate's
        // pass-through default.
        switch (functionType) {
        case 0:
            return ColorMath2.IsApproximatelyOne(Samples[0]);
        case 1:
        case 2:
        case 3:
        case 4:
            return false;
        default:
            return true;
        }
    }
    public override float Evaluate(float value) {
        value = ColorMath2.Clamp01(value);
        switch (functionType) {
        case 0:
            return (float)System.Math.Pow((double)value, (double)Samples[0]);
        case 1:
            // Below the point where b * x + c reaches zero, the curve is flat. For example, g = 2,
            // b = 1 and c = -0.5 give 0 for x = 0.3 and 0.25 for x = 1.
            if (value >= -Samples[2] / Samples[1]) {
                return (float)System.Math.Pow((double)(Samples[1] * value + Samples[2]), (double)Samples[0]);
            }
            return 0f;
        case 2:
            if (value >= -Samples[2] / Samples[1]) {
                return (float)System.Math.Pow((double)Samples[1] * (double)value + Samples[2], (double)Samples[0]) + Samples[3];
            }
            return Samples[3];
        case 3:
            // Types 3 and 4 switch at the threshold in Samples[4], using a linear segment with
            // slope Samples[3] below it.
            if (value >= Samples[4]) {
                return (float)System.Math.Pow((double)Samples[1] * (double)value + Samples[2], (double)Samples[0]);
            }
            return Samples[3] * value;
        case 4:
            if (value >= Samples[4]) {
                return (float)System.Math.Pow((double)Samples[1] * (double)value + Samples[2], (double)Samples[0]) + Samples[5];
            }
            return Samples[3] * value + Samples[6];
        default:
            return value;
        }
    }
    protected override void Initialize() {
        // Any tag other than the one this curve type expects makes the stream invalid.
        if (source != (ColorSpaceTag2)1885434465) {
            throw new InvalidFormatException();
        }
    }
}
