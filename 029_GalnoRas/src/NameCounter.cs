/*
 * Hands out per-name sequence numbers starting at 0. The first call for a name stores 1 and
 * returns 0, and each later call returns the stored count before increasing it. Dispose clears the
 * table only once.
 */
using System;
using System.Collections.Generic;

internal sealed class NameCounter : IDisposable
{
    private readonly Dictionary<string, int> counters;
    private bool disposed;

    public NameCounter()
    {
        counters = new Dictionary<string, int>();
    }

    public int Next(string name)
    {
        if (counters.ContainsKey(name))
            return counters[name]++;

        counters.Add(name, 1);
        return 0;
    }

    public void Dispose()
    {
        if (disposed == false)
        {
            disposed = true;
            counters.Clear();
        }
    }
}
