/*
 * Evaluates a piecewise function that splits its input domain into segments at the given bounds.
 * The input, rescaled through that segment's encode pair, is passed to the sub-function for the
 * segment. The constructor parses the bounds, encode and domain number arrays and builds every
 * sub-function before any Evaluate call.
 */
using System;
using System.Collections.Generic;

internal sealed class InterpolatedFunction : CurveSampler
{
    private ResourceRegistry registry;

    private double[] domain;
    private double[] bounds;
    private double[] encode;
    private List<CurveSampler> functions = new List<CurveSampler>();

    public InterpolatedFunction(NamedChildren definition, ResourceRegistry resourceRegistry)
    {
        this.acna = 3;
        this.registry = resourceRegistry;

        this.ParseDefinition(definition);
    }

    private void ParseDefinition(NamedChildren definition)
    {
        int index;

        ArrayObject boundsArray = definition.GetChild(StringTable.DecodeString(2109501918)) as ArrayObject;
        int boundsCount = boundsArray.aifi().Length;
        this.bounds = new double[boundsCount];
        for (index = 0; index < boundsCount; index++)
        {
            this.bounds[index] = (boundsArray.aifi()[index] as NumericValue3).GetValue();
        }

        ArrayObject encodeArray = definition.GetChild(StringTable.DecodeString(2109502129)) as ArrayObject;
        int encodeCount = encodeArray.aifi().Length;
        this.encode = new double[encodeCount];
        for (int i = 0; i < encodeCount; i++)
        {
            this.encode[i] = (encodeArray.aifi()[i] as NumericValue3).GetValue();
        }

        ArrayObject domainArray = definition.GetChild(StringTable.DecodeString(2109498502)) as ArrayObject;
        int domainCount = domainArray.aifi().Length;
        this.domain = new double[domainCount];
        for (int i = 0; i < domainCount; i++)
        {
            this.domain[i] = (domainArray.aifi()[i] as NumericValue3).GetValue();
        }

        // Each entry is a reference that is resolved through the registry and turned into a
        // CurveSampler by TransformFactory. List order is segment order, so segment i uses
        // functions[i].
        ArrayObject functionArray = definition.GetChild(StringTable.DecodeString(2109501899)) as ArrayObject;
        int j;
        for (j = 0; j < functionArray.aifi().Length; ++j)
        {
            NamedChildren functionDefinition = this.registry.Resolve((functionArray.aifi()[j] as IndexPairKey).ToKey()).arxm() as NamedChildren;
            this.functions.Add(TransformFactory.CreateTransform(functionDefinition, this.registry, null));
        }
    }

    /// <summary>
    /// The input must lie in [domain[0], domain[1]]. It is first normalized to [0, 1], and bounds
    /// are compared against that normalized value, not the raw input. Example: domain [0, 10],
    /// bounds [0.5], encode [0, 1, 0, 1] and input 7 give t = 0.7 and segment 1, which spans [0.5,
    /// 1]. The result is 0 + (0.2/0.5)*1 = 0.4, passed to functions[1].
    /// </summary>
    internal override double[] Evaluate(EvaluationContext context, int channel)
    {
        double value = context.aqns();

        if(value < this.domain[0] || value > this.domain[1])
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109501947));

        int targetIndex = 0;
        double segmentLength = (value - this.domain[0]) / (this.domain[1] - this.domain[0]);
        // With no bounds the single segment spans [0, 1]; a value exactly equal to a bound falls
        // into the segment above it.
        if(this.bounds.Length > 0 && segmentLength >= this.bounds[this.bounds.Length - 1])
            targetIndex = this.bounds.Length;
        else
        {
            for (int i = 0; i < this.bounds.Length; i++)
            {
                if(segmentLength < this.bounds[i])
                {
                    targetIndex = i;
                    break;
                }
            }
        }
        // Encode holds two numbers per segment.
        double r0 = this.encode[targetIndex * 2];
        double r1 = this.encode[targetIndex * 2 + 1];
        double result = r0 + (segmentLength - (targetIndex == 0 ? 0 : this.bounds[targetIndex - 1])) / ((targetIndex == this.bounds.Length ? 1 : this.bounds[targetIndex]) - (targetIndex == 0 ? 0 : this.bounds[targetIndex - 1])) * (r1 - r0);

        return this.functions[targetIndex].acnb(result, channel);
    }
}
