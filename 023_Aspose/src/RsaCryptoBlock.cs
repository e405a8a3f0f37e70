/*
 * Holds an enabled flag and two keys, read-only after construction.
 */
using System;

internal sealed class RsaCryptoBlock
{
    private readonly bool enabled;
    private readonly RsaKey first;

    private readonly RsaKey second;

    /// <summary>
    /// Both keys are null-checked before any field is set, so a failing call leaves no partly
    /// filled instance.
    /// </summary>
    public RsaCryptoBlock(bool enabled, RsaKey first, RsaKey second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596695381));
        }

        if (second == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596695367));
        }

        this.enabled = enabled;
        this.first = first;
        this.second = second;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public RsaKey GetFirst()
    {
        return first;
    }

    public RsaKey GetSecond()
    {
        return this.second;
    }
}
