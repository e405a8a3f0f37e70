using Newtonsoft.Json;

#if NET10_0_OR_GREATER
#nullable enable
#endif

[JsonObject(memberSerialization: MemberSerialization.OptIn)]
internal sealed class EffectParameters
{
    [JsonProperty] internal float weight;
    [JsonProperty] internal int mode;
    [JsonProperty] internal float scale;
    [JsonProperty] internal float amount;
    [JsonProperty] internal int kind;
    [JsonProperty] internal float[] coefficients;
    [JsonProperty] internal float start;
    [JsonProperty] internal float end;
    [JsonProperty] internal float step;
    [JsonProperty] internal float gain;
    [JsonProperty] internal float limit;
    [JsonProperty] internal float inverse;
    [JsonProperty] internal float bias;

    public EffectParameters(EffectParameters param)
    {
        this.amount = param.GetAmount();
        this.kind = param.GetKind();
        this.coefficients = param.GetCoefficients();
        this.start = param.GetStart();
        this.end = param.GetEnd();
        this.weight = param.GetWeight();
        this.mode = param.GetMode();

        this.scale = param.GetScale();
        this.step = param.GetStep();
        this.gain = param.GetGain();
        this.limit = param.GetLimit();
        this.inverse = param.GetInverse();
        this.bias = param.GetBias();
    }

    public EffectParameters(EffectParameters param, float factor)
    {
        this.amount = param.GetAmount() * factor;
        this.kind = param.GetKind();
        this.coefficients = (float[])param.GetCoefficients().Clone();
        for (int i = 0; i < this.coefficients.Length; i++)
        {
            this.coefficients[i] *= factor;
        }

        this.start = param.GetStart() * factor;
        this.end = param.GetEnd() * factor;
        this.weight = param.GetWeight();
        this.mode = param.GetMode();

        this.scale = param.GetScale() * factor;
        this.step = param.GetStep() * factor;
        this.gain = param.GetGain() * factor;
        this.limit = param.GetLimit() * factor;
        this.inverse = -this.amount;
        this.bias = this.limit;
    }

    public EffectParameters(float amount, int kind, float[] coefficients, float start, float end, float weight, int mode, float scale, float step, float gain, float limit, float inverse, float bias)
    {
        this.amount = amount;
        this.kind = kind;
        this.coefficients = coefficients;
        this.start = start;
        this.end = end;
        this.weight = weight;
        this.mode = mode;

        this.scale = scale;
        this.step = step;
        this.gain = gain;
        this.limit = limit;
        this.inverse = inverse;
        this.bias = bias;
    }

    public float GetAmount()
    {
        return this.amount;
    }

    public int GetKind()
    {
        return this.kind;
    }

    public float[] GetCoefficients()
    {
        return this.coefficients;
    }

    public float GetStart()
    {
        return this.start;
    }

    public float GetEnd()
    {
        return this.end;
    }

    public float GetGain()
    {
        return this.gain;
    }

    public float GetLimit()
    {
        return this.limit;
    }

    public float GetInverse()
    {
        return this.inverse;
    }

    public float GetBias()
    {
        return this.bias;
    }

    public float GetWeight()
    {
        return this.weight;
    }

    public int GetMode()
    {
        return this.mode;
    }

    public float GetScale()
    {
        return this.scale;
    }

    public float GetStep()
    {
        return this.step;
    }
}
