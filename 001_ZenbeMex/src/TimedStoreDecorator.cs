/*
 * Wraps another INamedWrapper<float> and forwards Name and both wrap calls to it. Around each
 * forwarded call it prints the name and the elapsed seconds to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class TimedStoreDecorator : INamedWrapper<float>
{
    private readonly INamedWrapper<float> inner;

    internal TimedStoreDecorator(INamedWrapper<float> driver)
    {
        this.inner = driver;
    }

    public string Name
    {
        get { return GetInner().Name; }
        set { GetInner().Name = value; }
    }

    internal INamedWrapper<float> GetInner()
    {
        return inner;
    }

    public Tensor<float> Wrap(IDimensionSource source, Context4 context)
    {
        return Measure(source, null, context);
    }

    public Tensor<float> WrapAll(List<IDimensionSource> sources, Context4 context)
    {
        return Measure(null, sources, context);
    }

    private Tensor<float> Measure(IDimensionSource source,
        List<IDimensionSource> sources, Context4 context)
    {
        // Profiling code simply writes off the information
        Console.WriteLine(string.Format(StringTable2.Lookup(-2076930865), Name));
        Stopwatch stopWatch = Stopwatch.StartNew();

        // A null sources list selects the single-source path, so WrapAll(null, ...) reaches the
        // inner Wrap with a null source.
        var res = sources == null ? GetInner().Wrap(source, context) : GetInner().WrapAll(sources, context);

        // If the inner call throws, the stopwatch stop and the closing messages are skipped and
        // the exception propagates.
        stopWatch.Stop();
        Console.WriteLine(Name + StringTable2.Lookup(-2076930835));
        Console.WriteLine(string.Format(StringTable2.Lookup(-2076930296), stopWatch.Elapsed.TotalSeconds));
        return res;
    }
}
