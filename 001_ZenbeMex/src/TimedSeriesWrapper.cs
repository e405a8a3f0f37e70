/*
 * Wraps another float resolver and passes key access and both resolve calls through to it. Around
 * each resolve it writes one console line before the call and two after it, the last carrying the
 * elapsed seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class TimedSeriesWrapper : IGenericResolver<float>
{
    private readonly IGenericResolver<float> inner;

    internal TimedSeriesWrapper(IGenericResolver<float> inner)
    {
        this.inner = inner;
    }

    public string GetKey()
    {
        return GetInner().GetKey();
    }

    public void SetKey(string key)
    {
        GetInner().SetKey(key);
    }

    internal IGenericResolver<float> GetInner()
    {
        return inner;
    }

    public Tensor<float> ResolveValue(DataReference reference, ComputeOptions options)
    {
        return ResolveTimed(reference, null, options);
    }

    public Tensor<float> ResolveValues(List<DataReference> references, ComputeOptions options)
    {
        return ResolveTimed(null, references, options);
    }

    private Tensor<float> ResolveTimed(DataReference reference, List<DataReference> references, ComputeOptions options)
    {
        Console.WriteLine(string.Format(StringTable.GetString(1247128962), GetInner().GetKey()));
        Stopwatch stopwatch = Stopwatch.StartNew();
        // A null list selects the single-reference path, so ResolveValues(null, ...) calls the
        // inner ResolveValue with a null reference.
        Tensor<float> result = references == null ? GetInner().ResolveValue(reference, options) : GetInner().ResolveValues(references, options);
        // If the inner call throws, neither closing line is written.
        stopwatch.Stop();
        Console.WriteLine(GetInner().GetKey() + StringTable.GetString(1247128928));
        Console.WriteLine(string.Format(StringTable.GetString(1247128899), stopwatch.Elapsed.TotalSeconds));
        return result;
    }
}
