/*
 * Specializes CurveBuilder for quaternion keys and samples the curve itself. Values are copied by
 * value and compared with Quaternion ==, which tests each component exactly, so q and -q count as
 * different even though they encode the same rotation. GetPoint finds the segment for t through
 * fvgm.
 */
using ZenviNor.FileFormats.GLB.Animations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;

[DebuggerTypeProxy(typeof(QuaternionTangentSampler))]
internal sealed partial class QuaternionCurveBuilder : CurveBuilder<Quaternion>, ICurveSampler<Quaternion>
{
    public override CurveBuilder<Quaternion> Clone()
    {
        QuaternionCurveBuilder result = new QuaternionCurveBuilder(this);
        return result;
    }

    protected override bool AreEqual(Quaternion a, Quaternion b)
    {
        Quaternion other = a;
        bool result = other == b;
        return result;
    }

    protected override Quaternion CloneValue(Quaternion value)
    {
        Quaternion result = value;
        return result;
    }

    protected override Quaternion CreateValue(IReadOnlyList<float> input)
    {
        ArgumentGuard.allc(input, ResourceStrings2.GetString(-923354884));
        // Input components map in order to X, Y, Z and W, and the Count == 4 condition is passed
        // to ArgumentGuard.alll.
        ArgumentGuard.alll(input.Count == 4, ResourceStrings2.GetString(-923354884), string.Empty);
        Quaternion result = new Quaternion(input[0], input[1], input[2], input[3]);
        return result;
    }

    protected override Quaternion GetTangent(Quaternion v0, Quaternion v1)
    {
        Quaternion offset = v0;
        Quaternion next = v1;
        Quaternion result = CurveSampler.CreateTangent(offset, next, 1f);
        return result;
    }

    public override Quaternion GetPoint(float t)
    {
        WeightedPair<Triple<Quaternion>> segment = this.fvgm(t);
        // Mode 0 returns the first key's value. Mode 1 slerps between the two keys by Ratio. Mode
        // 3 interpolates cubically using the first key's bgan and the second key's bgal. Any other
        // mode, such as 2, throws NotSupportedException.
        switch (segment.First.bgak)
        {
            case 0:
                return segment.First.bgam;
            case 1:
                return Quaternion.Slerp(segment.First.bgam, segment.edxy.bgam, segment.Ratio);
            case 3:
                return CurveSampler.InterpolateCubic(segment.First.bgam, segment.First.bgan, segment.edxy.bgam, segment.edxy.bgal, segment.Ratio);
            default:
                throw new NotSupportedException();
        }
    }
}
