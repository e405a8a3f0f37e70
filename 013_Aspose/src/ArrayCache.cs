/*
 * Hands out one array per requested length, creating it on first request and returning that same
 * instance afterwards until Reset drops every cached array and the template.
 */
using System.Collections.Generic;

internal sealed class ArrayCache<T0> : BufferBase<T0>
{
    private readonly Dictionary<int, T0[]> alias;
    private T0[] template;
    public ArrayCache(Factory<T0> type)
        : base(type)
    {
        alias = new Dictionary<int, T0[]>();
    }

    public override T0[] GetArray(int reference)
    {
        if (alias.ContainsKey(reference))
            return alias[reference];
        // With a factory present, the new array is filled by copying from the template that
        // EnsureTemplate prepares.
        var destination = new T0[reference];
        if (type != null)
        {
            EnsureTemplate(ref template, reference);
            System.Array.Copy(template, destination, reference);
        }
        alias.Add(reference, destination);
        return destination;
    }

    public override void Reset()
    {
        alias.Clear();
        template = null;
    }
}
