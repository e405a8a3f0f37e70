/*
 * Named wrapper that produces a Tensor of a struct type from one IDimensionSource, or a list of
 * them, under a Context4.
 */
using System.Collections.Generic;

internal interface INamedWrapper<T> where T : struct
{
    string Name();

    void Name(string name);

    Tensor<T> Wrap(IDimensionSource source, Context4 context);

    Tensor<T> WrapAll(List<IDimensionSource> sources, Context4 context);
}
